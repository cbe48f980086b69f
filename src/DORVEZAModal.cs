/*
 * Makes a screen modal: while it is shown, other screens' events are switched off. A static count
 * shared by all modals tracks how many are open, so ModalDisplayed reports whether any is.
 */
using DORVEZA;
using DORVEZA.UI;
using UnityEngine;
using UnityEngine.UI;

using DORVEZA.Animate;

public class DORVEZAModal : DORVEZAScreen
{
	public Image modalWrapper;
	
	private static int modalDisplayCount = 0;

	public static bool ModalDisplayed {
		get {
			return modalDisplayCount > 0;
		}
	}
	
	protected virtual void OnModalShow(){
	}
	
	protected virtual void OnModalHide(){
	}
	
	protected virtual void OnModalCancelled() {
	}

	public virtual void OnCloseClicked() {
		// The cancel hook runs before hiding, so subclasses still see the modal open.
		OnModalCancelled();
		
		Hide(false);
	}

	protected override void OnShow(){
		GLTUI.SetScreenEventsEnabled( false, this );
		OnModalShow();		
		
		modalDisplayCount++;
	}
	
	protected override void OnHide(){
		GLTUI.SetScreenEventsEnabled( true, this );
		OnModalHide();

		modalDisplayCount--;
	}	

	public static void Present(){
	}	
}
