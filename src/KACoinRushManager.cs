/*
 * Keeps the coin-rush layouts and the rush's score rules. A layout is the dark pixels of one pattern
 * texture (KACoinRushTextureConverter), inlined as x,y,x,y,... grid points; the layouts ship in
 * Resources/CoinRushLayouts.txt of the game's data, one layout a line, its numbers comma separated.
 * Also counts the rush coins collected in the current rush, which the round adds to its score.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class KACoinRushManager {
	const string dataFileName = "CoinRushLayouts.txt";

	/// The score of the first rush, and the score between one rush and the next.
	const int firstRushScore = 100;
	const int rushScoreInterval = 100;

	/// Rush coins collected in the current rush; KACoinRushSpawner sets it to 0 when a rush starts.
	public static int RushCoinsCollected;

	static List<int[]> layouts;

	/// The saved layouts, read from the data file on first use.
	public static List<int[]> Layouts {
		get {
			if (layouts == null) {
				Preload();
			}
			return layouts;
		}
	}

	/// The score at which a rush starts once rushes rushes have been run this round.
	public static int GetCoinRushTriggerScore(int rushes) {
		return firstRushScore + rushes * rushScoreInterval;
	}

	/// Reads the layouts from the data file, so that a rush need not read it.
	public static void Preload() {
		layouts = new List<int[]>();

		if (!File.Exists(DataFile)) {
			Debug.LogWarning("KACoinRushManager: no " + DataFile + " found; a rush has no coins");
			return;
		}

		foreach (string line in File.ReadAllLines(DataFile)) {
			layouts.Add(line.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(number => int.Parse(number.Trim()))
				.ToArray());
		}
	}

	/// Writes the layouts to the data file (over the one there is) and uses them from now on.
	public static void SaveData(List<int[]> data) {
		Directory.CreateDirectory(Path.GetDirectoryName(DataFile));
		File.WriteAllLines(DataFile, data.Select(layout => string.Join(",", layout)));
		layouts = new List<int[]>(data);

		Debug.Log("KACoinRushManager: saved " + data.Count + " layouts to " + DataFile);
	}

	/// Resources/CoinRushLayouts.txt in the game's data folder.
	static string DataFile {
		get { return Path.Combine(Application.dataPath, "Resources", dataFileName); }
	}
}
