/*
 * Inspector-editable burst settings; CanUse allows repeat + 1 uses, or unlimited uses when repeat
 * is negative.
 */
using UnityEngine;


[System.Serializable]
public class DORVEZAPhysicsSpawnerBurst 
{
	public int count = 1;
	public float interval = 1f;
	public int repeat = 0;
	private int useCount = 0;

	public bool CanUse{
		get{ if(repeat < 0) return true; else return useCount <= repeat; }
	}
	
	public void Use(){
		useCount ++;
	}
}
