/*
 * Plays a looping flipbook on the required Image, swapping to the next sprite every interval
 * seconds while isPlaying is set. Play starts the loop coroutine. Stop and Reset only clear the
 * flag that the loop checks. With hideWhenInactive, the Image is shown only during playback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageSequence : UIColorAnimation
{
    //animation
    public List<Sprite> sprites = new List<Sprite>();
    /// <summary>
    /// Starts at -1 so that the first step lands on sprite 0.
    /// </summary>
    int currentFrameIndex = -1;
    public float interval = 0.033f;
    public bool hideWhenInactive;
    public bool playOnAwake;

    bool isPlaying;

    void Awake()
    {
        if (hideWhenInactive && !isPlaying)
            Image.enabled = false;
    }

    void Start()
    {
        if (playOnAwake)
            Play();
    }

    public void Reset()
    {
        isPlaying = false;
    }

    public void Play()
    {
        if (!isPlaying)
        {
            if (hideWhenInactive)
                Image.enabled = true;

            isPlaying = true;

            // Stop does not end the coroutine. Without this call, a Stop followed quickly by Play
            // could leave the old loop running beside the new one.
            StopAllCoroutines();
            StartCoroutine(AnimationLoop());
        }
    }

    public void Stop()
    {
        isPlaying = false;

        if (hideWhenInactive)
            Image.enabled = false;
    }

    IEnumerator AnimationLoop()
    {
        while (isPlaying)
        {
            // The wait comes first, so the first sprite appears one interval after Play. A Stop
            // during the wait still shows one more frame.
            yield return new WaitForSeconds(interval);
            NextFrame();
            UpdateImage();
        }
    }

    void UpdateImage()
    {
        Image.sprite = sprites[currentFrameIndex];
    }

    void NextFrame()
    {
        MoveFrame(1);
    }

    void MoveFrame(int direction)
    {
        // Adding Count keeps the sum non-negative when direction is -1. For example, with 4
        // sprites, index 0 moved by -1 gives (0+4-1)%4 = 3.
        currentFrameIndex = (currentFrameIndex + sprites.Count + direction) % sprites.Count;
    }
}
