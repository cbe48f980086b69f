/*
 * Counters of one round (bounces, rushes, fireballs, coins, masks, best multiplier, top speed and
 * the best chains), reset for each round and sent with the game session to analytics.
 */
using System.Collections;
using System.Collections.Generic;
using DORVEZA.Analytics;

public class KAGameStats : ISegmentable
{
	public int BounceTotal { get; set; }
	public int Rushes { get; set; }
	public int FireballsHit { get; set; }
	public int FireballsSpawned { get; set; }
	public int MultiplierMax { get; set; }
	public int CoinsBurnt { get; set; }
	public int CoinsLost { get; set; }
	public int CoinsCollected { get; set; }
	public int RushCoinsCollected { get; set; }
	public int MaskSpawnTotal { get; set; }
	public float GameSpeed { get; set; }

	private int perfectChainMax;
	private int spinCountMax;
	private int bounceChainMax;

	public KAGameStats()
	{
		Reset();
	}

	public void Reset()
	{
		BounceTotal = 0;
		Rushes = 0;
		FireballsHit = 0;
		FireballsSpawned = 0;
		MultiplierMax = 0;
		CoinsBurnt = 0;
		CoinsLost = 0;
		CoinsCollected = 0;
		RushCoinsCollected = 0;
		MaskSpawnTotal = 0;
		GameSpeed = 0f;
		perfectChainMax = 0;
		spinCountMax = 0;
		bounceChainMax = 0;
	}

	/// <summary>
	/// Takes the chains of one bounce and keeps the best of each.
	/// </summary>
	public void AddStats(int perfectChain, int spinCount, int bounceChain)
	{
		if (perfectChain > perfectChainMax) { perfectChainMax = perfectChain; }
		if (spinCount > spinCountMax) { spinCountMax = spinCount; }
		if (bounceChain > bounceChainMax) { bounceChainMax = bounceChain; }
	}

	/// <summary>
	/// All the counters by key.
	/// </summary>
	public IDictionary GetSegmentationData(params string[] filterKeys)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("bounce_total", BounceTotal);
		data.Add("rushes", Rushes);
		data.Add("fireballs_hit", FireballsHit);
		data.Add("fireballs_spawned", FireballsSpawned);
		data.Add("multiplier_max", MultiplierMax);
		data.Add("coins_burnt", CoinsBurnt);
		data.Add("coins_lost", CoinsLost);
		data.Add("coins_collected", CoinsCollected);
		data.Add("rush_coins_collected", RushCoinsCollected);
		data.Add("mask_spawn_total", MaskSpawnTotal);
		data.Add("game_speed", GameSpeed);
		data.Add("perfect_chain_max", perfectChainMax);
		data.Add("spin_count_max", spinCountMax);
		data.Add("bounce_chain_max", bounceChainMax);
		return data;
	}
}
