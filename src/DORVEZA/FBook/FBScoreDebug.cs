/*
 * On-screen IMGUI debug panel for typing a score and, on SEND, writing it to DORVEZABasicData
 * under a stat key that defaults to KANO.Stat.HighScore.
 */
using UnityEngine;

namespace DORVEZA.FBook {
	public class FBScoreDebug : MonoBehaviour {

		public int score = 0;

		private string scoreString = "0";

		public string kanoHighScoreKey = KANO.Stat.HighScore;

		void OnGUI() {
			// begin
			GUILayout.BeginVertical();
			// exit
			if (GUILayout.Button("Exit")) {
				Application.LoadLevel(0);
			}
			// input box
			scoreString = GUILayout.TextField(scoreString, GUILayout.Width(Screen.width));
			// The text is parsed on every GUI call. Empty or non-numeric text throws
			// FormatException, which resets both the score and the field to zero.
			try {
				score = System.Convert.ToInt32(scoreString);
			} catch(System.FormatException) {
				Debug.Log("Not valid number");
				score = 0;
				scoreString = "0";
			}
			if (GUILayout.Button("SEND", GUILayout.Width(Screen.width))) {
				Trigger();
			}
			// end
			GUILayout.EndVertical();
		}

		public void Trigger() {
			Debug.Log("POST SCORE: " + score.ToString());
			// Stores the score under kanoHighScoreKey, which can be changed in the inspector.
			DORVEZABasicData.SetInt(kanoHighScoreKey, score);
		}
	}
}
