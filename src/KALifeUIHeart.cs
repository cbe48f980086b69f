/*
 * One heart icon whose inner image shows only when filled.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
public class KALifeUIHeart : MonoBehaviour 
{
	public Image contentImage;

	public void SetFilled(bool isFilled)
	{
		contentImage.enabled = isFilled;
	}
}
