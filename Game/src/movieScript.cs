/*
 * Runs a rewarded-ad button. Awake fills bodys with the adText and adIcon objects, so the array
 * needs at least two slots. Update watches adsManager: when adsResult is 9 it sends addCoins to
 * the info object, resets the result and destroys itself. It also starts an ad when a new touch
 * raycasts onto movie(Clone) while no ad is playing. OnGUI shows offline and network-error labels
 * scaled by GameController.changeAspect.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class movieScript : MonoBehaviour {
	
	public GameObject[] bodys;
	public bool alreadyMovieStarted;
	private bool alreadyMovieEnd;
	
	private adsManager _adsManager;
	private me_collision _me_collision;
	private GameController _GameController;
	
	private bool noInetMessage = false;
	private int errTime;
	
	public GUIStyle style;
	
	// Use this for initialization
	public virtual void  Awake () {
		_me_collision   = GameObject.FindWithTag("Player").GetComponent<me_collision>();
		_adsManager  = GameObject.FindWithTag("info").GetComponent<adsManager>();
		_GameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		
		bodys[0] = GameObject.Find("adText");
		bodys[1] = GameObject.Find("adIcon");
	}
	
	public virtual void  Start () {
		
	}
	
	public virtual void  callDispIcon() {
		StartCoroutine(dispIcon());
	}
	
	/// <summary>
	/// Drops the text to local y -40 for one second, then sets it back to 0; dispIcon2 does the
	/// same for the icon.
	/// </summary>
	public virtual IEnumerator  dispIcon() {
		Vector3 pos = bodys[0].transform.localPosition;
		pos.y = -40;
		bodys[0].transform.localPosition = pos;
		yield return new WaitForSeconds(1);
		pos = bodys[0].transform.localPosition;
		pos.y = 0;
		bodys[0].transform.localPosition = pos;
	}
	
	public virtual void  callDispIcon2() {
		StartCoroutine(dispIcon2());
	}
	
	public virtual IEnumerator  dispIcon2() {
		Vector3 pos = bodys[1].transform.localPosition;
		pos.y = -40;
		bodys[1].transform.localPosition = pos;
		yield return new WaitForSeconds(1);
		pos = bodys[1].transform.localPosition;
		pos.y = 0;
		bodys[1].transform.localPosition = pos;
	}
	
	public virtual void  Update () {
		// alreadyMovieEnd makes the coin award happen once even though Destroy is deferred to the
		// end of the frame.
		if(!alreadyMovieEnd){
			if(_adsManager.adsResult == 9) {
				GameObject.FindWithTag("info").SendMessage("addCoins");
				alreadyMovieEnd = true;
				_adsManager.resetAdsResult();
				Destroy(gameObject);
			}
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable) noInetMessage = true;
		else noInetMessage = false;
		
		// Counts frames since start; at GameController's 30 fps target, 80 frames is about 2.7 s
		// before the network error can show.
		errTime++;
		
		int i = 0;
		while (i < Input.touchCount) {
		    // Only touches in their Began phase count, so a held finger starts at most one ad.
		    if(Input.GetTouch(i).phase == TouchPhase.Began) {
		        Ray wRay = Camera.main.ScreenPointToRay(Input.touches[i].position);
		        RaycastHit wHit = new RaycastHit();
				
		        if (Physics.Raycast(wRay, out wHit)) {
		            GameObject touchedObject = wHit.collider.gameObject;
					if(touchedObject.name == "movie(Clone)") {
						if(!_adsManager.moviePlaying){
							alreadyMovieStarted = true;
							_adsManager.ShowRewardedAd();
						}
					}
		        }
			}
		    i++;
		}
	}
	
	public virtual void  blinkMovie() {
		// ignoretimescale lets the punch animate regardless of Time.timeScale.
		iTween.PunchScale(gameObject, iTween.Hash("x", 2, "y", 2, "z", 2, "time", 1f, "ignoretimescale", true));
	}
	
	public virtual void  OnGUI () {
		if(noInetMessage){
			style.fontSize = (int)(22 * _GameController.changeAspect);
			GUI.Label(new Rect( Screen.width/2 + 340 * _GameController.changeAspect, Screen.height/2 - 125 * _GameController.changeAspect, 250 * _GameController.changeAspect,60 * _GameController.changeAspect), "NO INTERNET", style);
			GUI.Label(new Rect( Screen.width/2 + 340 * _GameController.changeAspect, Screen.height/2 - 100 * _GameController.changeAspect, 250 * _GameController.changeAspect,60 * _GameController.changeAspect), "CONNECTION!", style);
		}
		// Shown only after the frame delay and while adsManager still reports no ad ready.
		if(errTime > 80 && !_adsManager.adsReady){
			style.fontSize = (int)(20 * _GameController.changeAspect);
			GUI.Label(new Rect( Screen.width/2 + 340 * _GameController.changeAspect, Screen.height/2 + 85 * _GameController.changeAspect, 250 * _GameController.changeAspect,60 * _GameController.changeAspect), "network error", style);
			GUI.Label(new Rect( Screen.width/2 + 340 * _GameController.changeAspect, Screen.height/2 + 110 * _GameController.changeAspect, 250 * _GameController.changeAspect,60 * _GameController.changeAspect), "need reboot!", style);
		}
		
	}
	
	public virtual void  Main () {
	}
}
