/*
 * Gives other objects public calls that lower or raise the CHPlatformPiece on the same object,
 * which is fetched once and cached.
 */
using UnityEngine;

public class KAPlatformPieceHelper : MonoBehaviour
{
    private CHPlatformPiece _PlatformPiece;
    public CHPlatformPiece PlatformPiece
    {
        get
        {
            if (_PlatformPiece == null)
            {
                _PlatformPiece = GetComponent<CHPlatformPiece>();
            }
            return _PlatformPiece;
        }
    }

    public void TriggerFallAndRiseBug()
    {
        Fall();
        // Invoke finds Rise by its name string, so renaming Rise stops the delayed raise three
        // seconds later.
        Invoke("Rise", 3);
    }

    public void Rise()
    {
        Debug.Log("Rise: " + name);
        PlatformPiece.Rise();
    }

    public void Fall()
    {
        Debug.Log("Fall: " + name);
        PlatformPiece.SetRaised(false);
    }
}
