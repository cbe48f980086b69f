using UnityEngine;

public class KACoinLossEffect : MonoBehaviour
{
	public Rigidbody coinPhysicsPrefab;
	public int count = 5;
	
	// Use this for initialization
	void Start ()
	{
	}
}
