/*
 * Counts launches in PlayerPrefs "playTimes" as long as "reviewDone" is absent, and opens a review
 * prompt on some launches. Once "reviewDone" exists, Awake instead loads scene "1st" and destroys
 * this object.
 */
using UnityEngine;

[System.Serializable]
public class reviewScript
	: MonoBehaviour
{
		private bool reviewOpen;
		public GUIStyle style;
		public GUISkin skin;
		/// <summary>
		/// Centred from the screen size when the component is created. OnGUI stores back the rect
		/// that GUI.Window returns, so a dragged window stays where it was moved.
		/// </summary>
		private Rect windowRect = new Rect(Screen.width / 2 - 160, Screen.height / 2 - 50, 320, 100);

		public virtual void Awake()
		{
				reviewOpen = false;
				if (!PlayerPrefs.HasKey("reviewDone")) {
						int plays;
						// A first run stores 1; later runs increment the stored count.
						if (!PlayerPrefs.HasKey("playTimes")) {
								PlayerPrefs.SetInt("playTimes", 1);
						}
						else {
								plays = PlayerPrefs.GetInt("playTimes");
								PlayerPrefs.SetInt("playTimes", plays + 1);
						}
						// The prompt opens when playTimes exceeds 3 and leaves remainder 1 mod 3:
						// on the 4th, 7th, 10th... play.
						int pTimesMod = PlayerPrefs.GetInt("playTimes") % 3;
						if (PlayerPrefs.GetInt("playTimes") > 3 && pTimesMod == 1) {
								reviewOpen = true;
						}
				}
				else {
						Application.LoadLevel("1st");
						Destroy(gameObject);
				}
		}

		public virtual void OnGUI()
		{
				// The play count is drawn at the top left on every frame, whether or not the
				// prompt is open.
				int plays = PlayerPrefs.GetInt("playTimes");
				GUI.Label(new Rect(20, 20, 100, 100), plays.ToString());
				if (reviewOpen) {
						windowRect = GUI.Window(0, windowRect, DoMyWindow, "");
				}
		}

		public virtual void DoMyWindow(int windowID)
		{
				style.fontSize = 14;
				GUI.Label(new Rect(10, 20, 250, 20), "Could you write review about this app?", style);
				GUI.skin.button.fontSize = 14;
				// OK only prints a message; reviewOpen stays true, so the window remains open.
				if (GUI.Button(new Rect(40, 50, 60, 30), "OK")) {
						print("Got a click");
				}
		}

}
