/*
 * Loads the scene at build index levelId whenever an OnClick message arrives.
 */
using UnityEngine;

public class BSClickListener : MonoBehaviour
{
    public int levelId;

    void OnClick()
    {
        Application.LoadLevel(levelId);
    }
}
