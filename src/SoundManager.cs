using System.Linq;
using MagmaFlow.Framework;
using UnityEngine;

/// <summary>
/// Plays the game's clips, by name or a random spawn clip, through the scene's AudioSource.
/// </summary>
public class SoundManager : BaseBehaviour
{
    public static SoundManager Main;

    [SerializeField] AudioClip[] clips;
    [SerializeField] AudioClip[] spawnClips;

    AudioSource source;

    private void Awake()
    {
        Main = this;
        source = GetComponent<AudioSource>();
    }

    public void PlaySound(string clipName)
    {
        source.PlayOneShot(clips.First(c => c.name == clipName));
    }

    public void PlayRandomSpawn()
    {
        source.PlayOneShot(spawnClips[Random.Range(0, spawnClips.Length)]);
    }
}
