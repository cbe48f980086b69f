/*
 * Moves a monster object between the MonsterUI and Monster layers, caching both layer indices on
 * first use.
 */
using UnityEngine;
public class KAMonsterUIOrbit : MonoBehaviour
{
	public GameObject monsterObject;

	/// <summary>
	/// -1 means the layer hasn't been looked up yet. NameToLayer also returns -1 for an unknown
	/// name, so the lookup repeats in that case.
	/// </summary>
	private static int frontLayer = -1;

	private static int behindLayer = -1;

	private static int FrontLayer
	{
		get
		{
			if (frontLayer == -1)
			{
				frontLayer = LayerMask.NameToLayer("MonsterUI");
			}
			return frontLayer;
		}
	}

	private static int BehindLayer
	{
		get
		{
			if (behindLayer == -1)
			{
				behindLayer = LayerMask.NameToLayer("Monster");
			}
			return behindLayer;
		}
	}

	public void SwapToBack()
	{
		// Only this object's own layer changes; its children keep their layers.
		monsterObject.layer = BehindLayer;
	}

	public void SwapToFront()
	{
		monsterObject.layer = FrontLayer;
	}
}
