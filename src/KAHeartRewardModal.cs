using UnityEngine;

using UnityEngine.UI;





public class KAHeartRewardModal : DORVEZAModal {


	public static void Present(){
		Present<KAHeartRewardModal>("HeartRewardModal", screen => {
			screen.Show(false);
		});
	}

	protected override void OnModalShow ()
	{
		//if out of lifes is displayed, hide it
		if(GLTUI.IsScreenLoaded<KAOutOfLivesModal>()){
			GLTUI.GetScreen<KAOutOfLivesModal>().Hide(true);
		}
	}
}
