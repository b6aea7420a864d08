/*
 * Standalone pause toggle with its own static pauseFlag, separate from pauseMenu.pauseFlag. A
 * fixed "Pause" button flips timeScale, darkens the camera to 0.4 over 0.1 s and mutes audio;
 * pressing it again fades back over 0.5 s and restores audio.
 */
using UnityEngine;

[System.Serializable]
public class pauseMenu0
	: MonoBehaviour
{
		public static bool pauseFlag;

		public virtual void Start()
		{
				// Adds the camera fade object that the CameraFadeTo calls in OnGUI work on.
				iTween.CameraFadeAdd();
				pauseFlag = false;
		}

		public virtual void OnGUI()
		{
				if (GUI.Button(new Rect(415, 15, 60, 20), "Pause")) {
						Time.timeScale = Time.timeScale == 1.0 ? 0 : 1;
						pauseFlag = !pauseFlag;
						if (pauseFlag) {
								iTween.CameraFadeTo(iTween.Hash(new object[] {
										
										"amount",
										0.4f,
										"time",
										0.1f,
										"ignoretimescale",
										true
								}));
								AudioListener.pause = true;
								AudioListener.volume = 0f;
						}
						else {
								iTween.CameraFadeTo(iTween.Hash(new object[] {
										
										"amount",
										0.0f,
										"time",
										0.5f,
										"ignoretimescale",
										true
								}));
								AudioListener.pause = false;
								AudioListener.volume = 1f;
						}
				}
		}

}
