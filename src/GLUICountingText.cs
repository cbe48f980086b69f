/*
 * Animates a number label toward a target: after Setup sets the start and end values, each
 * SetProgress call drives both the displayed number and the object's scale from one shared 0–1
 * progress value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(UnityEngine.UI.Text))]
public class GLUICountingText : MonoBehaviour {

	Text _text;
	public Text text
	{
		get
		{
			if(_text == null)
			{
				_text = GetComponent<UnityEngine.UI.Text>();
			}
			
			return _text;
		}
	}

	int current, target;
	public float startScale = 1.0f, endScale = 1.2f;
	
	public void Setup(int target, int current = 0)
	{
		this.target = target;
		this.current = current;
	}
	
	void SetNumber(float n)
	{
        text.text = DORVEZANumber.FormattedNumberString(n,"N0");
	}
	
	public void SetProgress (float progress01) 
	{
		SetNumber(DORVEZAMath.Lerp(current, target, progress01));
		transform.localScale = Vector3.one * DORVEZAMath.Lerp(startScale, endScale, progress01);
	}
}
