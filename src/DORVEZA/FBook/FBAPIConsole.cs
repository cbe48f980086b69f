/*
 * On-screen IMGUI debug panel with an Exit button, a query text field, a row of buttons for
 * choosing GET, POST or DELETE, and a SEND button that calls Trigger. The chosen method and the
 * query stay in public fields.
 */
using UnityEngine;

namespace DORVEZA.FBook {
	public class FBAPIConsole : MonoBehaviour {

		public bool showGUI = false;

		public DORVEZA.Network.HTTPMethod httpMethod = DORVEZA.Network.HTTPMethod.GET;

		public string queryString = string.Empty;

		public void Trigger() {
		}

		void Start() {
			// only show debug tools outside the editor
			if (!Application.isEditor) {
				showGUI = true;
			}
		}
		void OnGUI() {
			if (!showGUI) {
				return;
			}
			// begin
			GUILayout.BeginVertical();
			// exit
			if (GUILayout.Button("Exit")) {
				// Loads the scene at build index 0.
				Application.LoadLevel(0);
			}
			// input box
			queryString = GUILayout.TextField(queryString, GUILayout.Width(Screen.width));

			GUILayout.BeginHorizontal();
			HTTPMethodButton(DORVEZA.Network.HTTPMethod.GET);
			HTTPMethodButton(DORVEZA.Network.HTTPMethod.POST);
			HTTPMethodButton(DORVEZA.Network.HTTPMethod.DELETE);
			GUILayout.EndHorizontal();

			if (GUILayout.Button("SEND", GUILayout.Width(Screen.width))) {
				Trigger();
			}
			// end
			GUILayout.EndVertical();
		}

		/// <summary>
		/// Marks the selected method with double brackets, for example "[[GET]]". Clicking a button
		/// makes that method the selected one.
		/// </summary>
		private void HTTPMethodButton(DORVEZA.Network.HTTPMethod method) {
			string buttonText;
			if (httpMethod == method) {
				buttonText = "[[" + method.ToString() + "]]";
			} else {
				buttonText = method.ToString();
			}
			if (GUILayout.Button(buttonText)) {
				httpMethod = method;
			}
		}
	}
}
