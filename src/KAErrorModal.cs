/*
 * Presents the modal registered as ErrorModal, shows it and localizes its labels, then overwrites
 * the error label only when a non-empty message is passed.
 */
using UnityEngine;

using UnityEngine.UI;





public class KAErrorModal : DORVEZAModal {

	
	public Text errorLabel;



	public static void Present(string errorMessage = null){
		Present<KAErrorModal>("ErrorModal", screen => {
			screen.Show(false);
			KALocalizedScreenHelper.UpdateLocalizedLabels(screen);

			KAErrorModal errorModal = screen as KAErrorModal;

			if(errorModal != null && !string.IsNullOrEmpty(errorMessage)){

				errorModal.errorLabel.text = errorMessage;

			}
		});
	}


}
