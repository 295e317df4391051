/*
 * Plays a random clip from ambientClips at random intervals: a countdown drawn between
 * minRandomTime and maxRandomTime runs down each frame, and when it reaches zero one clip plays
 * and a new interval is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmbientSounds : MonoBehaviour
{
    public AudioSource audioSource;

    public List<AudioClip> ambientClips;

    public float minRandomTime;
    public float maxRandomTime;
    float timer = 0;

    // Start is called before the first frame update
    void Start()
    {
        timer = Random.Range(minRandomTime, maxRandomTime);

        audioSource = transform.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            PlayAudioFromList(ambientClips);
            timer = Random.Range(minRandomTime, maxRandomTime);
        }
    }
    public void PlayAudioFromList(List<AudioClip> clips, float volume = 1)
    {
        // The integer Random.Range excludes clips.Count, so any element can be picked; the list
        // needs at least one clip.
        int rndIndex = Random.Range(0, clips.Count);
        audioSource.PlayOneShot(clips[rndIndex], volume);
    }
}
