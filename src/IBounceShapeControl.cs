/*
 * Exposes a bouncing shape controller's movement bounds, ball position, bounce progress and state
 * flags. It also takes setup, enable, disable, reset, lava-hit and custom collision calls.
 */
using UnityEngine;

public interface IBounceShapeControl
{
	Transform XMovementBounds { get; }

	bool PerfectBounce { get; set; }

	Vector3 BallPosition { get; }

	bool DidBounce { get; }
	float BounceProgress { get; }

	bool Disabled { get; }

	bool AllowShapeUpdate { get; }

	bool CustomCollision { get; }

	void Setup(CHBounceShape bounceShape);

	void Enable();

	void Disable();

	void Reset();

	void HitLava();

	bool CustomCollisionCheck();

	bool DidTransitionY( float y );
}
