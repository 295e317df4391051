/*
 * Holds a player's jump, land, throw and per-tool catch clip lists and plays them as one-shots on
 * the AudioSource found on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAudioController : MonoBehaviour
{
    public AudioSource AudioSource;

    public List<AudioClip> JumpClips;
    public List<AudioClip> LandClips;
    public List<AudioClip> ThrowClips;

    [Header("Catch for Tools")]
    public List<AudioClip> CatchHammerClips;
    public List<AudioClip> CatchSpannerClips;
    public List<AudioClip> CatchScrewdriverClips;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any AudioSource assigned in the Inspector with the one on this object.
        AudioSource = transform.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayAudioFromList(List<AudioClip> clips, float volume = 1)
    {
        // Any clip in the list can be chosen, and the list must hold at least one.
        int rndIndex = Random.Range(0, clips.Count);
        AudioSource.PlayOneShot(clips[rndIndex], volume);
    }

    public void PlaySpecificSound(AudioClip clip)
    {
        AudioSource.PlayOneShot(clip);
    }
}
