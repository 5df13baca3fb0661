/*
 * Plays scene 0 through the host to check the intro camera move, the Play, Replay, Menu and Quit
 * buttons and how a round runs: strand speed, recycling of sequences, damage from open slots and
 * the end at zero HP. EndRound and AssertFreshRound are shared steps; round state is read from
 * ScoreManager.Main, DNAController.Main and the sequences ordered by local x.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The camera, a round and the menu buttons, played in scene 0.
/// </summary>
public class RoundTests : Scene
{
    static Transform Camera => UnityEngine.Camera.main.transform;
    static GameObject HpBar => Find("HP Frame");
    static Transform Strand => DNAController.Main.transform;

    /// <summary>
    /// A sequence's slots are the active FixedDNA objects parented directly to it.
    /// </summary>
    static FixedDNA[] Slots(DNASequence s) => Active<FixedDNA>().Where(f => f.transform.parent == s.transform).ToArray();

    static DNASequence[] LaidOut() => Active<DNASequence>().OrderBy(s => s.transform.localPosition.x).ToArray();

    /// <summary>
    /// Plays a round without touching a piece until it ends; returns when it began.
    /// </summary>
    float EndRound()
    {
        Run("wait 17");
        float start = Time.time;
        Run("click Play");
        // 600 half-second steps cap the wait at five minutes if HP never runs out.
        for (int i = 0; i < 600 && DNAController.Main.playerIsPlaying; i++)
            Run("wait 0.5");
        return start;
    }

    void AssertFreshRound()
    {
        Assert.Equal(100, ScoreManager.Main.hp);
        Assert.Equal("", Find("Score").GetComponent<TextMeshProUGUI>().text);
        Assert.False(Find("Replay").activeSelf);
        var first = LaidOut();
        // A fresh board holds 11 sequences: the first five fully filled, and at least one open
        // slot among the other six.
        Assert.Equal(11, first.Length);
        Assert.All(first.Take(5), s => Assert.All(Slots(s), f => Assert.True(f.IsFilled)));
        Assert.Contains(first.Skip(5).SelectMany(Slots), f => !f.IsFilled);
    }

    [Fact]
    public void IntroDriftsFromStartToMenuPoseAndHidesHp()
    {
        Near(Find("Start Pose").transform.position, Camera.position);
        Assert.True(HpBar.activeInHierarchy);
        Run("wait 1.1");
        Assert.False(HpBar.activeInHierarchy);
        Run("wait 8");
        // Nine seconds in, the camera is expected partway between the poses, with x from -60 to
        // -25.
        Assert.True(Camera.position.x > -60 && Camera.position.x < -25);
        Run("wait 8");
        Near(Find("Menu Pose").transform.position, Camera.position);
    }

    [Fact]
    public void PlayStartsRoundAtOnceAndMovesCameraToGame()
    {
        Run("wait 17", "click Play");
        Assert.True(DNAController.Main.playerIsPlaying);
        AssertFreshRound();
        Run("wait 2.1");
        Near(Find("Game Pose").transform.position, Camera.position);
        Assert.True(HpBar.activeInHierarchy);
    }

    [Fact]
    public void PlayIsIgnoredWhileCameraMoves()
    {
        Run("wait 5", "click Play");
        Assert.False(DNAController.Main.playerIsPlaying);
        Run("wait 12", "click Play", "wait 1");
        // The second Play, while the camera still moves, must not set the strand back, so its z
        // keeps rising.
        float z = Strand.position.z;
        Run("click Play");
        Assert.True(Strand.position.z > z);
    }

    [Fact]
    public void StrandScrollsAndSpeedsUpEveryTenSeconds()
    {
        Run("wait 17", "click Play", "wait 1");
        float z = Strand.position.z;
        Run("wait 1");
        Assert.Equal(0.4f, Strand.position.z - z, 2);
        Run("wait 8.5");
        z = Strand.position.z;
        Run("wait 1");
        // With 0.4 units per second for the first ten seconds, the window 10.5 to 11.5 s after
        // Play must show 0.6.
        Assert.Equal(0.6f, Strand.position.z - z, 2);
    }

    [Fact]
    public void SequencePastFiftyIsRecycledAtFarEnd()
    {
        Run("wait 17", "click Play");
        var first = LaidOut()[0];
        Run("wait 18");
        Assert.True(first.transform.position.z < 50);
        Run("wait 2");
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(11, Active<DNASequence>().Length);
        // The recycled sequence sits at local x 115.2, twelve spacings of 9.6.
        Assert.Equal(9.6f * 12, LaidOut().Last().transform.localPosition.x, 2);
    }

    [Fact]
    public void SequencesScoreOnceAndFilledSlotsCostNothing()
    {
        string log = Run("wait 17", "click Play", "wait 2");
        // Four sequences report zero damage within two seconds of Play, each only once.
        Assert.Equal(4, log.Split("Taken 0 damage. New Hp: 100").Length - 1);
        Assert.Equal(100, ScoreManager.Main.hp);
    }

    [Fact]
    public void OpenSlotsPassingTenCostHp()
    {
        string log = Run("wait 17", "click Play");
        for (int i = 0; i < 60 && ScoreManager.Main.hp == 100; i++)
            log += Run("wait 1");
        int open = Active<DNASequence>().Where(s => s.transform.position.z > 10).SelectMany(Slots).Count(f => !f.IsFilled);
        // Each open slot in a sequence beyond z 10 costs 10 HP; two open slots give 20 damage, 80
        // HP and a fill of 0.8 after 0.5 s.
        float hp = 100 - 10 * open;
        Assert.Equal(hp, ScoreManager.Main.hp);
        Assert.Contains($"Taken {open * 10} damage. New Hp: {hp}", log);
        Run("wait 0.5");
        Assert.Equal(hp / 100, Find("HP").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void RoundEndsAtZeroHpWithSecondsSurvived()
    {
        float start = EndRound();
        Assert.True(ScoreManager.Main.hp <= 0);
        // EndRound polls every 0.5 s, so the recorded time may lag the elapsed time by up to about
        // that much.
        Assert.InRange(ScoreManager.Main.timeSurvived, Time.time - start - 0.6f, Time.time - start);
        Assert.False(HpBar.activeInHierarchy);
        Assert.True(Find("Replay").activeInHierarchy);
        Assert.Equal("Genetic repair over!\nYou managed " + ScoreManager.Main.timeSurvived + " seconds",
            Find("Score").GetComponent<TextMeshProUGUI>().text);
        float z = Strand.position.z;
        Run("wait 1");
        Assert.Equal(z, Strand.position.z);
    }

    [Fact]
    public void ReplayStartsFreshRound()
    {
        EndRound();
        Run("click Replay");
        Assert.True(DNAController.Main.playerIsPlaying);
        Assert.True(HpBar.activeInHierarchy);
        AssertFreshRound();
    }

    [Fact]
    public void MenuThenPlayAgainResetsBoard()
    {
        Run("wait 17", "click Play", "wait 2.1", "click Menu");
        Assert.False(HpBar.activeInHierarchy);
        Run("wait 2.1");
        Near(Find("Menu Pose").transform.position, Camera.position);
        Run("click Play");
        // Play from the menu puts the strand back at z 50.
        Assert.Equal(50, Strand.position.z, 1);
        AssertFreshRound();
    }

    [Fact]
    public void QuitEndsProgramOnlyWhenCameraStands()
    {
        // The first Quit, five seconds into the intro, must be ignored; the second quits, so the
        // program stops before look prints a camera line.
        Console.SetIn(new System.IO.StringReader("wait 5\nclick Quit\nwait 12\nclick Quit\nlook\n"));
        Host.Main();
        Assert.Single(Log.Split('\n'), line => line == " Quitting game ");
        Assert.DoesNotContain("camera at", Log);
    }
}
