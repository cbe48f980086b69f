/*
 * Loads a numbered run of sprite frames from Resources and shows them on two images at once, one
 * frame every 0.05 seconds. Loading starts one coroutine per frame but adds the frames to the list
 * in frame order. Play starts at once if every frame is loaded; otherwise it sets a flag, and the
 * coroutine that adds the last frame starts playback. Playback runs through the frames once and
 * then loops over the tail from loopFrame. The first time it passes loopFrame, it tells the game
 * over overlay that the score container is complete. Reset clears the images and flags but keeps
 * the loaded sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class KAScoreRevealSpriteAnimationManager : MonoBehaviour
{
    public Image leftImage;
    public Image rightImage;

    /// <summary>
    /// The resource path pattern. {0} is filled with the two-digit frame number, 01 to 16.
    /// </summary>
    private string ScoreRevealAnimation = "GameOverAnimation/Score Reveal Half_{0}";
    private int frameCount = 16;
    private int currentFrameIndex = 1;
    /// <summary>
    /// The index where looping restarts. With 16 frames, indices 10 to 15 repeat after the first
    /// pass.
    /// </summary>
    private int loopFrame = 10;

    private int loopFrameIndex = 0;
    private int animationFrameIndex = 0;
    private List<Sprite> _allSprites;

    private List<Sprite> allSprites
    {
        get
        {
            if(_allSprites == null) {
                _allSprites = new List<Sprite>();
            }
            return _allSprites;
        }
    }

    private bool playOnLoad = false;
    private bool isScoreContainerComplete = false;
    private bool shouldAnimate = false;

    //===================================
    //private functions
    //===================================
    private void Start()
    {
        Reset();
    }

    public void Reset()
    {
        playOnLoad = false;
        isScoreContainerComplete = false;
        animationFrameIndex = 0;
        shouldAnimate = false;
        SetSprite(null);
    }

    public void StartLoading()
    {
        // Loading is started only while the list is empty.
        if (allSprites.Count == 0)
        {
            LoadFrames();
        }
        else
        {
            Debug.Log("KAScoreRevealSpriteAnimation - Start loading, has already loaded some/all frames");
        }
    }

    public void Play()
    {
        if (allSprites.Count == frameCount)
        {
            StartAnimation();
        }
        else
        {
            playOnLoad = true;
        }
    }

    private void LoadFrames()
    {
        for (int i = 1; i <= frameCount; i++)
        {
            StartCoroutine(LoadFrame(i));
        }
    }

    private IEnumerator LoadFrame(int frame)
    {
        ResourceRequest request = Resources.LoadAsync<Sprite>(string.Format(ScoreRevealAnimation, frame.ToString("00")));
        yield return request;
        // Each load waits until every earlier frame has been added, so the list stays in frame
        // order even when later loads finish first. Example: if frame 3 arrives first, it waits
        // until Count reaches 2.
        while (allSprites.Count < frame - 1)
        {
            yield return null;
        }
        allSprites.Add(request.asset as Sprite);
        // Playback starts here only if Play was called while frames were still loading.
        if(allSprites.Count == frameCount && playOnLoad)
        {
            StartAnimation();
        }
    }

    private IEnumerator LoadAllFrames()
    {
        ResourceRequest request = Resources.LoadAsync<Sprite>(string.Format(ScoreRevealAnimation, currentFrameIndex.ToString("00")));
        yield return request;
        allSprites.Add(request.asset as Sprite);


        currentFrameIndex++;
        if (currentFrameIndex <= frameCount)
        { 
            StartCoroutine(LoadAllFrames());
        }
        else
        {
            StartAnimation();
        }
    }

    private void StartAnimation()
    {
        animationFrameIndex = 0;
        shouldAnimate = true;
        StartCoroutine(AnimationLoop());
    }

    private IEnumerator AnimationLoop()
    {
        // The loop ends once the object is inactive or Reset has cleared shouldAnimate. That check
        // happens after the current wait.
        while (gameObject.activeSelf && gameObject.activeInHierarchy && shouldAnimate)
        {
            SetSprite(allSprites[animationFrameIndex]);

            animationFrameIndex++;

            // This fires once, just after index 10 (the 11th frame) is shown. Reset makes it fire
            // again on the next play.
            if (!isScoreContainerComplete &&  animationFrameIndex >= loopFrame + 1)
            {
                isScoreContainerComplete = true;
                OnScoreContainerComplete();
            }

            // After the last index, 15, is shown, the counter wraps back to 10.
            if (animationFrameIndex >= frameCount)
            {
                animationFrameIndex = loopFrame;
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void SetSprite(Sprite sprite)
    {
        // overrideSprite changes what is displayed without touching each image's assigned sprite,
        // and null shows the assigned sprite again.
        leftImage.overrideSprite = rightImage.overrideSprite = sprite;
    }

    private void OnScoreContainerComplete()
    {
        Debug.Log("OnScoreContainerComplete [][]");
        GLTUI.LazyGet<KAGameOverOverlay>((screen)=>{
            KAGameOverOverlay overlay = (KAGameOverOverlay)screen;
            overlay.OnScoreAnimationContainerComplete();
        });
    }
}
