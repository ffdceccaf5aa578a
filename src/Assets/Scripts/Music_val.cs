/*
 * Plays a random clip from Music_list when enabled and again whenever playback stops, at the
 * Map.Music volume.
 */
using UnityEngine;

public class Music_val : MonoBehaviour
{
    public AudioClip[] Music_list;

    void OnEnable()
    {
        Start_Music();
    }
    public void Start_Music()//рандом из 7 песенек
    {
        // The int overload excludes 7, giving indices 0–6, so Music_list needs seven clips.
        int m = Random.Range(0, 7);
        GetComponent<AudioSource>().clip = Music_list[m];
        GetComponent<AudioSource>().Play();
    }

    public void Update()
    {
        GetComponent<AudioSource>().volume = Map.Music;
        if (!GetComponent<AudioSource>().isPlaying)
            Start_Music();
    }
}
