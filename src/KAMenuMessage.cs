/*
 * Speech bubble that shows a text and, each LateUpdate, turns its tail toward the world source
 * point of its messenger.
 */
using UnityEngine;
using UnityEngine.UI;

public class KAMenuMessage : MonoBehaviour
{
	public Text speechLabel;
	public Image speechBubbleTail;
	public KAMenuMessenger messenger;

	private bool HasTail;

	private void Awake()
	{
		// Whether a tail exists is checked once here and not again later.
		HasTail = speechBubbleTail != null;
	}

	public void SetText(string text)
	{
		speechLabel.text = text;
	}

	void LateUpdate()
	{
		if (messenger != null && HasTail)
		{
			// The source is brought into the bubble's local space so the angle is measured from
			// the bubble itself; the 90 degree offset turns the tail to match.
			var localMessageSource = transform.InverseTransformPoint(messenger.WorldMessageSource);
			var angle = DORVEZAMath.AngleWithXY(localMessageSource.x, localMessageSource.y);
			var correctAngle = angle + 90f;

			speechBubbleTail.transform.localRotation = Quaternion.Euler(0, 0, correctAngle);
			Debug.DrawLine(transform.position, messenger.WorldMessageSource, Color.magenta, 0.1f);
		}
	}
    
    public void OnMessageTouch()
    {
        Debug.Log("Message touch");
    }
}
