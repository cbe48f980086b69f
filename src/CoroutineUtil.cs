/*
 * Coroutine helper that yields one frame at a time until the given number of seconds of real time
 * have passed, so it is not affected by Time.timeScale.
 */
using System.Collections;

public static class CoroutineUtil
{
	public static IEnumerator WaitForRealSeconds(float time) 
	{
		var start = UnityEngine.Time.realtimeSinceStartup;
		
		while(UnityEngine.Time.realtimeSinceStartup < start + time) 
		{
			yield return null;
		}
	}
}
