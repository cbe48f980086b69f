/*
 * Plays a frame-based score reveal on a UI image. StartLoading begins one asynchronous Resources
 * load per frame. Play starts the loop at once if every frame is already in; otherwise it sets a
 * flag that the load storing the last frame checks. The loop shows one frame every 0.05 seconds and calls
 * the game-over overlay once the score container frames are done. It then cycles the tail frames
 * until the object goes inactive or Reset stops it, and Reset must run before a replay so the
 * overlay callback can fire again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DORVEZA;
using DORVEZA.UI;
using System.Collections.Generic;

/// <summary>
/// SpriteAnimation.
/// - Simple animation class for animating sprites at a given FPS starting and ending at the frame indices supplied.
/// </summary>
public class KAScoreRevealSpriteAnimation : GLUIWidget
{
	#region Variables
	private int frameCount = 16;
	private int currentFrameIndex = 1;
	private int loopFrame = 10;
	private int loopFrameIndex;
	private int animationFrameIndex;
	private List<Sprite> _allSprites;
	/// <summary>
	/// Resource path pattern whose {0} is filled with the frame number as two digits, so frame 3
	/// loads the name ending in _03.
	/// </summary>
	private string ScoreRevealAnimation = "GameOverAnimation/Score Reveal Animation_{0}";
	private bool playOnLoad;
	private bool isScoreContainerComplete;
	private bool shouldAnimate;
	#endregion

	#region Core Behavior
	private List<Sprite> allSprites
	{
		get
		{
			if (_allSprites == null)
			{
				_allSprites = new List<Sprite>();
			}

			return _allSprites;
		}
	}

	void Start()
	{
		this.Reset();		
	}

	public void Reset()
	{
		this.playOnLoad = false;
		this.isScoreContainerComplete = false;
		this.animationFrameIndex = 0;
		this.shouldAnimate = false;
		this.Image.overrideSprite = null;
	}

	public void StartLoading()
	{
		// A non-empty list means loading has already begun, and loading again would add duplicate
		// frames.
		if (this.allSprites.Count == 0)
		{
			this.LoadFrames();
		}
		else
		{
			Debug.Log("KAScoreRevealSpriteAnimation - Start loading, has already loaded some/all frames");
		}
	}

	public void Play()
	{
		if (this.allSprites.Count == this.frameCount)
		{
			this.StartAnimation();
		}
		else
		{
			this.playOnLoad = true;
		}
	}
		
	// List Versions
	private void LoadFrames()
	{
		for (int i = 1; i <= this.frameCount; i++)
		{
			this.StartCoroutine(this.LoadFrame(i));
		}
	}

	private IEnumerator LoadFrame(int frame)
	{
		var request = Resources.LoadAsync<Sprite>(string.Format(ScoreRevealAnimation, frame.ToString("00")));
		yield return request;
		// Each frame is appended once its own load and those of the frames before it have finished,
		// so its place in the list is its frame number; a failed load adds null, which still counts
		// toward frameCount.
		while (this.allSprites.Count < frame - 1)
		{
			yield return null;
		}
		this.allSprites.Add(request.asset as Sprite);

		if (this.allSprites.Count == this.frameCount && this.playOnLoad)
		{
			StartAnimation();
		}
	}

	// Recursive Versions
	private IEnumerator LoadAllFrames()
	{
		var request = Resources.LoadAsync<Sprite>(string.Format(ScoreRevealAnimation, this.currentFrameIndex.ToString("00")));
		yield return request;

		this.allSprites.Add(request.asset as Sprite);
		this.currentFrameIndex = this.currentFrameIndex + 1;
		if (this.currentFrameIndex <= this.frameCount)
		{
			this.StartCoroutine(LoadAllFrames());
		}
		else // done
		{
			StartAnimation();
		}
	}
	#endregion

	#region Playback Helpers

	private void StartAnimation()
	{
		this.animationFrameIndex = 0;
		this.shouldAnimate = true;
		this.StartCoroutine(this.AnimationLoop());
	}

	IEnumerator AnimationLoop()
	{
		while (this.gameObject.activeSelf && this.gameObject.activeInHierarchy && this.shouldAnimate)
		{
			this.Image.overrideSprite = allSprites[this.animationFrameIndex];
			this.animationFrameIndex = this.animationFrameIndex + 1;
			// With loopFrame 10 this fires right after index 10, the eleventh frame, is shown, and
			// the flag keeps it from firing again on later loops.
			if (!this.isScoreContainerComplete && this.animationFrameIndex >= this.loopFrame + 1)
			{
				this.isScoreContainerComplete = true;
				this.OnScoreContainerComplete();
			}
			// After index 15 the loop jumps back to index 10, so frames 10 to 15 repeat for as
			// long as the loop runs.
			if (this.animationFrameIndex >= this.frameCount)
			{
				this.animationFrameIndex = this.loopFrame;
			}			
			
			yield return new WaitForSeconds(0.05f);
		}
	}
	void OnScoreContainerComplete() 
	{
		Debug.Log("OnScoreContainerComplete [][]");
		// Hands the completion to the game-over overlay through GLTUI.LazyGet, which passes the
		// screen to this callback.
		GLTUI.LazyGet<KAGameOverOverlay>((screen) => {
			KAGameOverOverlay overlay = (KAGameOverOverlay)screen;
			overlay.OnScoreAnimationContainerComplete();
		});
	}
	#endregion
}
