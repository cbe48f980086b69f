/*
 * Draws a debug button across the top of the screen that toggles the game's auto-play override.
 * The strip is 30 pixels high with 100-pixel side margins, sized from the screen width on first
 * use and cached after that.
 */
using UnityEngine;

public class KACheats : MonoBehaviour
{
    private float cheatAreaHeight = 30f;
    private Rect? cheatAreaRect;
    
    private Rect CheatAreaRect
    {
        get {
            
            if(cheatAreaRect == null)
            {
                cheatAreaRect = new Rect(100, 0, Screen.width - 200, cheatAreaHeight);
            }
            
            return cheatAreaRect.Value;
        }
    }
    
    private CHBounceShape _bounceShape;
    public CHBounceShape bounceShape
    {
        get {
            if(_bounceShape == null)
            {
                _bounceShape = FindObjectOfType<CHBounceShape>();
            }
            
            return _bounceShape;
        }
    }

    void OnGUI()
    {
        if(GUI.Button(CheatAreaRect, "Auto Play"))
        {
            CHGameManager.ToggleAutoPlayOverride();
        }
    }
}
