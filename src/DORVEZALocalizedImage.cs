/*
 * An image whose sprite depends on the language: LocalizeAsset loads the sprite at spritePath with the
 * current language's code appended ("Images/title_EN") and puts it on the Image beside it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DORVEZALocalizedImage : MonoBehaviour
{
	public string spritePath;

	public void LocalizeAsset()
	{
		Image image = GetComponent<Image>();
		if (image == null || string.IsNullOrEmpty(spritePath))
		{
			return;
		}
		image.sprite = DORVEZAResources.Load<Sprite>(spritePath + "_" + Language.CurrentLanguage());
	}
}
