/*
 * A MonoBehaviour whose Start and Update hooks run no code.
 */
using UnityEngine;

public class KABackgroundMusicController : MonoBehaviour 
{
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
}
