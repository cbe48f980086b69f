/*
 * Starts hidden and appears on the game-complete event, refreshing every UIBasicData value when
 * shown. SetShapeType restyles the screen for a match type: it tints the star and score with the
 * type's color and swaps the placeholder shape and platform piece for that type's prefabs.
 */
using UnityEngine;
using DORVEZA.UI;
using UnityEngine.UI;

public class KAEndScreen : DORVEZAScreen {

	public Image backgroundStar;
	public Text scoreLabel;
	public GameObject shape;
	public GameObject platformPiece;
	public KAShapeInfoSet shapeInfo;
    public override void OnLoad()
    {
		CHGameManager.OnGameComplete += OnGameComplete;

		Hide(true);
    }
    
    void OnDestroy()
    {
		CHGameManager.OnGameComplete -= OnGameComplete; 
    }

	void OnGameComplete()
	{
        Show(true);
	}

	public void SetShapeType(CHMatchType shapeType)
	{
		KAShapeInfo info = shapeInfo.GetWithType(shapeType);

		backgroundStar.color = info.color;

		scoreLabel.color = info.color;
		GameObject newShape = Instantiate(info.shapePrefab, shape.transform.position, info.shapePrefab.transform.rotation);
		// The new shape takes the placeholder's parent. The platform piece below is instead
		// parented to this screen and copies the placeholder's local scale.
		newShape.transform.parent = shape.transform.parent;
		Destroy(shape);

		GameObject newPiece = Instantiate(info.platformPiecePrefab, platformPiece.transform.position, info.platformPiecePrefab.transform.rotation);
		newPiece.transform.localScale = platformPiece.transform.localScale;
		Destroy(platformPiece);
		newPiece.transform.parent = this.transform;

		// Renderer.material gives this renderer its own material copy, so the offset leaves the
		// shared material asset unchanged.
		newShape.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0.5f, -1);
	}

	protected override void OnShow()
	{
		UIBasicData.UpdateAllValues();
	}

}
