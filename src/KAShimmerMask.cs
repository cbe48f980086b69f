/*
 * Sweeps a shimmer across a RawImage by sliding its UV rect sideways. After each sweep it pauses
 * for interval seconds and starts again from zero.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class KAShimmerMask : MonoBehaviour 
{
    //-------INSPECTOR---------//
    public float speed = 0.5f;
    public float width = 0.3f;
    public float interval = 2f;
    //-------------------------//

    private RawImage _rawImage;
    private float timer;
    private float waitTimer;
    private Rect uvRect;

    //properties
    public RawImage rawImage
    {
        get
        {
            if (_rawImage == null)
            {
                _rawImage = GetComponent<RawImage>();
            }
            return _rawImage;
        }
    }

    //private methods
    private void Start ()
    {
        uvRect = new Rect(0, 0, width, 1);
    }
	
	
	private void Update ()
    {
	    // Example: with speed 0.5 and width 0.3, the timer passes 0.3 after about 0.6 seconds,
	    // when uvRect.x has reached about 1. The 2 second pause then begins.
	    if(timer > width)
        {
            waitTimer += Time.deltaTime;
            if(waitTimer >= interval)
            {
                waitTimer = 0;
                timer = 0;
            }
        }
        else
        {
            timer += Time.deltaTime * speed;
            // uvRect.x is the timer divided by width, so it runs from 0 to just over 1 on each
            // sweep.
            uvRect.x = timer / width;
        }

        rawImage.uvRect = uvRect;
    }
}
