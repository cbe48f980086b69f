/*
 * Runs the coin rush in the "CoinRush" scene. On start it lays out the rush coins of this rush's
 * layout (KACoinRushManager) in coinContainer, above the rush shape, and while the state is CoinRush
 * it scrolls them down past the shape, which collects the ones it touches. Once the top row has
 * passed, the shape has reached the moon (MoonReached); moonDuration seconds later the round comes
 * back (Game) and the rush scene, everything under this object's root, is removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class KACoinRushSpawner : MonoBehaviour {
	public KARushCoin coinPrefab;

	/// Holds the coins and moves down; its starting point is the rush shape's height.
	public Transform coinContainer;

	/// Distance between neighbouring grid points of a layout.
	public float coinSpacing = 0.35f;

	/// Height of a layout's bottom row above the container's starting point.
	public float startHeight = 8f;

	public float scrollSpeed = 4f;

	/// Seconds at the moon before the round comes back.
	public float moonDuration = 1f;

	private float scrollDistance;
	private float scrolled;
	private float moonTimer;

	void Start() {
		KACoinRushManager.RushCoinsCollected = 0;

		List<int[]> layouts = KACoinRushManager.Layouts;
		int[] layout = layouts.Count > 0 ? layouts[CHGameManager.CompletedCoinRushCount % layouts.Count] : new int[0];
		SpawnLayout(layout);
	}

	void SpawnLayout(int[] layout) {
		int minX = int.MaxValue;
		int maxX = int.MinValue;
		int maxY = -1;
		for (int i = 0; i + 1 < layout.Length; i += 2) {
			minX = Mathf.Min(minX, layout[i]);
			maxX = Mathf.Max(maxX, layout[i]);
			maxY = Mathf.Max(maxY, layout[i + 1]);
		}

		float centreX = (minX + maxX) * 0.5f;
		for (int i = 0; i + 1 < layout.Length; i += 2) {
			SpawnCoin(new Vector3((layout[i] - centreX) * coinSpacing, startHeight + layout[i + 1] * coinSpacing, 0f));
		}

		scrollDistance = startHeight + (maxY + 1) * coinSpacing;
	}

	/// Each coin sits on its own point object, whose place staggers the coins' spin.
	void SpawnCoin(Vector3 localPosition) {
		Transform point = new GameObject("RushCoinPoint").transform;
		point.parent = coinContainer;
		point.localPosition = localPosition;
		point.localRotation = Quaternion.identity;

		KARushCoin coin = Instantiate(coinPrefab, point);
		coin.transform.localPosition = Vector3.zero;
		coin.SetCoinSpawner(this);
		coin.SetOffsetTime();
	}

	void Update() {
		if (KAGameStateManager.GameState == KAGameState.CoinRush) {
			float step = scrollSpeed * Time.deltaTime;
			coinContainer.localPosition += Vector3.down * step;
			scrolled += step;

			if (scrolled >= scrollDistance) {
				KAGameStateManager.SetGameState(KAGameState.MoonReached);
			}
		} else if (KAGameStateManager.GameState == KAGameState.MoonReached) {
			moonTimer += Time.deltaTime;

			if (moonTimer >= moonDuration) {
				KAGameStateManager.SetGameState(KAGameState.Game);
				Destroy(transform.root.gameObject);
			}
		}
	}

	public static void PlayCollectSound() {
		KASoundManager.Play(KASoundEvent.CoinRushCollect);
	}

	public void CreateCollectEffect(Vector3 position) {
		OmniEmitterManager.EmitWithData("CoinCollectEffect", position);
	}
}
