// Stand-in for the on-screen joystick asset (a stick drawn as a GUITexture). This is a stand-in:
// position follows the first touch that began inside the GUITexture's pixelInset.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	// Offset of the touch from the inset's centre over half its size, each axis -1..1.
	public Vector2 position;

	private int fingerId = -1;

	void Update()
	{
		Rect inset = GetComponent<GUITexture>().pixelInset;
		bool held = false;
		foreach (Touch touch in Input.touches)
		{
			if (fingerId < 0 && touch.phase == TouchPhase.Began && inset.Contains(touch.position)) fingerId = touch.fingerId;
			if (touch.fingerId != fingerId || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) continue;
			held = true;
			float halfW = inset.width / 2;
			float halfH = inset.height / 2;
			position = new Vector2(Mathf.Clamp((touch.position.x - inset.x - halfW) / halfW, -1, 1),
			                       Mathf.Clamp((touch.position.y - inset.y - halfH) / halfH, -1, 1));
		}
		if (!held)
		{
			fingerId = -1;
			position = new Vector2(0, 0);
		}
	}
}
