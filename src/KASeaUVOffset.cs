/*
 * Scrolls this renderer's texture in step with the shared sea time, every frame and on entering
 * the menu.
 */
using DORVEZA;
using UnityEngine;

public class KASeaUVOffset : MonoBehaviour 
{
	static Vector2 mainTextureOffset = Vector2.zero;

	Material _material;
	public Vector2 offset = Vector2.one;
	public float interval = 1.0f;

	void Awake()
	{
		_material = GetComponent<Renderer>().material;
		KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
	}

	void OnDestroy()
	{
		KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
	}
	
	void HandleOnGameStateChange(KAGameState gameState)
	{
		if(gameState == KAGameState.Menu)
		{
			SetMainTextureOffset();
		}
	}
	void Update()
	{
		SetMainTextureOffset();
	}
	
	void SetMainTextureOffset()
	{
		// Wraps sea time into one interval: with interval 1 and sea time 2.25, the texture offset
		// is 0.25 times offset, so the scroll loops.
		_material.mainTextureOffset = Mathf.Repeat( KASea.seaTime, interval ) / interval * offset;
	}
}
