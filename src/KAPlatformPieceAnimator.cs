/*
 * Plays a platform quarter's loss and return in its place: PrefabManager pools one per colour and
 * CHPlatformPiece sets it where the piece stands while the piece itself is hidden. Fall sinks it
 * into the lava and Rise lifts it back up from there; when either ends it tells the piece
 * (OnFallComplete / OnRiseComplete), which hands it back to the pool. Its pools keep it active and
 * switch it through Enabled, which shows or hides its renderers and runs or stops it.
 */
using UnityEngine;

public class KAPlatformPieceAnimator : MonoBehaviour, IBehaviour {
	private const float FallDuration = 1f;
	private const float RiseDuration = 0.8f;
	private const float SinkDepth = 3f;

	private CHPlatform platform;
	private CHPlatformPiece platformPiece;
	private bool animating;
	private bool falling;
	private float elapsed;
	private Vector3 raisedPosition;

	public bool Enabled {
		get { return enabled; }
		set {
			enabled = value;
			foreach (Renderer pieceRenderer in GetComponentsInChildren<Renderer>(true)) {
				pieceRenderer.enabled = value;
			}
			if (!value) {
				animating = false;
			}
		}
	}

	public void SetPlatform(CHPlatform newPlatform) {
		platform = newPlatform;
	}

	public void SetPlatformPiece(CHPlatformPiece newPlatformPiece) {
		platformPiece = newPlatformPiece;
	}

	public void Fall() {
		Play(true);
	}

	public void Rise() {
		Play(false);
	}

	// The place it is given just before it plays is the raised piece's place.
	private void Play(bool fall) {
		raisedPosition = transform.localPosition;
		falling = fall;
		elapsed = 0f;
		animating = true;
		SetProgress(0f);
	}

	private void Update() {
		if (!animating) {
			return;
		}
		elapsed += Time.deltaTime;
		float progress = Mathf.Clamp01(elapsed / (falling ? FallDuration : RiseDuration));
		SetProgress(progress);
		if (progress >= 1f) {
			animating = false;
			if (platformPiece != null) {
				if (falling) {
					platformPiece.OnFallComplete();
				}
				else {
					platformPiece.OnRiseComplete();
				}
			}
		}
	}

	private void SetProgress(float progress) {
		float depth = falling ? DORVEZAEase.QuadIn(progress) : 1f - DORVEZAEase.QuadOut(progress);
		transform.localPosition = raisedPosition + Vector3.down * (SinkDepth * depth);
	}
}
