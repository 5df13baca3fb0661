/*
 * Plays the harness scene through the host's key commands: L and K switch between it and the
 * strand scene, number keys and Q set up handlers before Return publishes a value, and C takes a
 * cube that the tests expect to go inactive after three seconds and come back as the same object
 * on the next C.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework harness: scene switching, the publisher and pooling.
/// </summary>
public class HarnessTests : Scene
{
    [Fact]
    public void KeysLAndKSwitchScenes()
    {
        Run("key L");
        Assert.Contains(Engine.objects, g => g.name == "Harness");
        Assert.DoesNotContain(Engine.objects, g => g.name == "Strand");
        Run("key K");
        Assert.DoesNotContain(Engine.objects, g => g.name == "Harness");
        Assert.Same(Find("Strand").GetComponent<DNAController>(), DNAController.Main);
    }

    [Fact]
    public void PublishedValueReachesSubscribedHandlers()
    {
        string log = Run("key L", "key Alpha1", "key Alpha4", "key Return");
        // 13 is the length of "SubOne says: ", so value is the published number as printed.
        string value = log.Split('\n').First(l => l.StartsWith("SubOne says: ")).Substring(13);
        Assert.InRange(float.Parse(value), 0, 100);
        Assert.Contains("SubFour says: " + value, log);
        Near(Vector3.zero, Find("Harness").transform.position, 0);
    }

    [Fact]
    public void UnsubscribedHandlerIsNotCalled()
    {
        string log = Run("key L", "key Alpha1", "key Alpha2", "key Q", "key Return");
        Assert.Contains("SubTwo says: ", log);
        Assert.DoesNotContain("SubOne says: ", log);
    }

    [Fact]
    public void PooledCubeGoesBackAfterThreeSecondsAndIsReused()
    {
        Assert.Contains("Cube(Clone) has been instantiated!", Run("key L", "key C"));
        var cube = Assert.Single(Engine.objects, g => g.name == "Cube(Clone)");
        Assert.True(cube.activeSelf);
        Run("wait 3.5");
        Assert.False(cube.activeSelf);
        Run("key C");
        // Single proves the second C reactivated the pooled cube instead of adding another clone.
        Assert.Same(cube, Assert.Single(Engine.objects, g => g.name == "Cube(Clone)"));
        Assert.True(cube.activeSelf);
    }
}
