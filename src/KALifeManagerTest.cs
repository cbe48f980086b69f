/*
 * Debug screen that keeps polling KALifeManager and shows the life count, time to the next life,
 * recharge start and time until all lives are restored, with public methods that use or restore a
 * life.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class KALifeManagerTest : MonoBehaviour
{
	public Text lifeCountField;
	public Text newLifeTimeRemainingField;
	public Text debugField;
	public Text lastUseField;
	public Text allRestoredLabel;
	public Image progressMeter;


	private void Start() 
	{
		StartCoroutine(UIUpdateLoop());
	}

	IEnumerator UIUpdateLoop()
	{
		while(true)
		{
			UpdateUI();
			// Waits about one frame's length, so the fields refresh roughly every frame.
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}
	
	private void UpdateUI() 
	{
		lifeCountField.text = KALifeManager.Count.ToString();
		// Reading this can itself call UpdateLifeCount once the interval has passed.
		newLifeTimeRemainingField.text = KALifeManager.TimeUntilNextLife.ToString();
		lastUseField.text = KALifeManager.RechargeStartTime.ToString();
		
		allRestoredLabel.text = KALifeManager.TimeUntilAllLivesRestored.ToString();

		if (progressMeter != null) 
		{
			// ProgressToNextLife is the remaining fraction, so with 60 of 300 seconds left it is
			// 0.2 and the meter fills to 0.8.
			progressMeter.fillAmount = 1 - KALifeManager.ProgressToNextLife;
		}
	}
	
	public void ConsumeLife()
	{
		if( KALifeManager.UseLife() )
		{
			DbgLog("Life consumed!");
		}
		else
		{
			DbgLog("UNABLE TO CONSUME LIFE.");
		}
	}
	
	public void RestoreLives()
	{
		KALifeManager.RestoreLives();
	}
	
	private void DbgLog(string log)
	{
		debugField.text = log;
	}
}
