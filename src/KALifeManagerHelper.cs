/*
 * Saves life state whenever the app pauses, quits or this object is destroyed, and recounts lives
 * when the app resumes.
 */
using UnityEngine;

	
public class KALifeManagerHelper : PersistentInstance<KALifeManagerHelper>
{   
	private void OnApplicationPause(bool pauseStatus) 
	{ 
	    if ( pauseStatus ) 
		{
			KALifeManager.Save(); 
		} 
	    else 
		{
			KALifeManager.UpdateLifeCount();
		}
	} 
	
	private void OnApplicationQuit() 
	{ 
		KALifeManager.Save(); 
	}

	private void OnDestroy() 
	{
		KALifeManager.Save();
	}

}
