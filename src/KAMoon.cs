using UnityEngine;

/// <summary>
/// Swaps the renderer's texture offset between default and happy UVs when the input state changes.
/// </summary>
public class KAMoon : CHMonoBehaviour
{

    // Private
    bool        inputDown           = false;
    bool        isInputDown         = false;

    // Public
    public Vector2 defaultUVs = new Vector2(0f, 0f);
    public Vector2 happyUVs = new Vector2(0f, 0.5f);

    // from monobehaviour
    void Update()
    {
    }

    // private
    void SetInputDown(bool isInputDown)
    {
        // Repeating the current state does nothing, so each handler runs once per real change.
        if (inputDown != isInputDown)
        {
            inputDown = isInputDown;
            
            if (inputDown)
            {
                OnInputDown();
            } 
            else
            {
                OnInputUp();
            }
        }
    }
    
    void OnInputDown()
    {
        // Reading material gives this renderer its own material instance, so other objects sharing
        // the material are unchanged.
        GetComponent<Renderer>().material.mainTextureOffset = happyUVs;
    }

    void OnInputUp()
    {
        GetComponent<Renderer>().material.mainTextureOffset = defaultUVs;
    }
}
