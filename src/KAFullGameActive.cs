/*
 * Activates or deactivates its own game object depending on whether the full game is owned, and
 * checks again whenever a premium purchase event fires.
 */
using UnityEngine;

public class KAFullGameActive : MonoBehaviour 
{
    /// <summary>
    /// When true, the object is shown only in the full game; when false, it is shown only outside
    /// it.
    /// </summary>
    public bool visibleIfFullGame = true;
    
    //===================================
    //private functions
    //===================================
    private void Awake()
    {
        KAEventManager.OnPremiumPurchased += HandleOnPremiumPurchased;

        UpdateState();
    }

    private void OnDestroy()
    {
        KAEventManager.OnPremiumPurchased -= HandleOnPremiumPurchased;
    }

    //===================================
    //private evnet functions
    //===================================
    private void HandleOnPremiumPurchased()
    {
        UpdateState();
    }

    //===================================
    //private
    //===================================
    private void UpdateState()
    {
		// The handler is removed only in OnDestroy, not on deactivation, so a hidden object still
		// hears a later purchase and can turn itself back on.
		gameObject.SetActive(KASettings.FullGame == visibleIfFullGame);
    }
}
