using UnityEngine;
using System;

/// <summary>
/// 
/// This is a prototype class, currently the aim of the class is to wrap up the unity AudioSource component into one component. Later it will hold information and meta data about the clip itsself.
/// For now this is just a prototype class and functions as an audiosource. 
/// 
/// The thinking behind this is expand to include group control, this componenet will make an easy to use interface to perform all actions and tweens of volume instead of having to remember gameobjects names 
/// and provide a link to that by script or editor. 
/// 
/// The aim is to have less time wasted figuring out the given scenes structure for adding and controling sounds.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class DORVEZAAudioSource : MonoBehaviour
{   
    private DORVEZATimer fadeTimer;

    public float Time
    {
        get { return GetComponent<AudioSource>().time; }
        set { GetComponent<AudioSource>().time = value; }
    }

    public float Volume
    {
        get { return GetComponent<AudioSource>().volume; }
        set { GetComponent<AudioSource>().volume = value; }
    }

    public bool IsPlaying
    {
        get { return GetComponent<AudioSource>().isPlaying; }
    }

    // Playback

    public void Play()
    {
        if (fadeTimer != null)
        {
            fadeTimer.Invalidate();
            Volume = 1.0f;
        }

        GetComponent<AudioSource>().Play();
    }

    public void Pause()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void Stop()
    {
        GetComponent<AudioSource>().Stop();
    }

    // Fading

    public void FadeIn(float duration)
    {
        FadeIn(1.0f, duration);
    }

    public void FadeIn(float to, float duration)
    {
        FadeIn(GetComponent<AudioSource>().volume, to, duration);
    }

    public void FadeIn(float from, float to, float duration)
    {
        Volume = from;

        if (!GetComponent<AudioSource>().isPlaying)
            GetComponent<AudioSource>().Play();

        Action<DORVEZATimer> completion = t =>
        {
            Volume = to;
        };

        Action<DORVEZATimer> update = t =>
        {
            Volume = Mathf.Lerp(from, to, t.Progress);
        };

        DORVEZATimer.Reuse(ref fadeTimer, duration, completion, update);
    }

    public void FadeOut(float duration)
    {
        FadeOut(0.0f, duration);
    }

    public void FadeOut(float to, float duration)
    {
        FadeOut(GetComponent<AudioSource>().volume, to, duration);
    }

    public void FadeOut(float from, float to, float duration)
    {
        Volume = from;

        Action<DORVEZATimer> completion = t =>
        {
            Volume = to;

            Stop();
        };

        Action<DORVEZATimer> update = t =>
        {
            Volume = Mathf.Lerp(from, to, t.Progress);
        };

        DORVEZATimer.Reuse(ref fadeTimer, duration, completion, update);
    }
}
