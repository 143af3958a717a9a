/*
 * Adds its own AudioSource in Awake with playOnAwake off, and Play assigns Clip before each
 * playback, so Clip can change between calls.
 */
using UnityEngine;

public class SoundEffect:MonoBehaviour 
{
    public AudioClip Clip;
    private AudioSource _Audio;
    void Awake() 
    {
        _Audio=this.gameObject.AddComponent<AudioSource>();
        _Audio.playOnAwake=false;
    }
    public void Play() {
        _Audio.clip=Clip;
        _Audio.Play();
    }
}
