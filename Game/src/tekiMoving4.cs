/*
 * Drifts along local -z by 0.05 per unpaused frame, while its x speed changes by -moveAcc every
 * frame. Bumping another "teki" or a wall reverses the x speed, cuts it to 30% and flips the
 * acceleration. Passing the rear trigger puts it back at z = 17.
 */
using UnityEngine;
[System.Serializable]
public class tekiMoving4 : MonoBehaviour
{
	public Vector3 moveDir;
	public Vector3 moveAcc;
	public virtual void Start()
	{
		moveDir.x = 0;
		moveAcc.x = 0.001f;
		moveDir.z = -0.05f;
		moveDir.y = 0;
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "teki" || collision.gameObject.tag == "kabe")
		{
			moveDir.x = moveDir.x * -0.3f;
			moveAcc.x = moveAcc.x * -1;
		}
		if (collision.gameObject.tag == "ushiro")
		{
			Vector3 pos = transform.position;
			pos.z = 17;
			transform.position = pos;
		}
	}
	public virtual void Update()
	{
		if (pauseMenu.pauseFlag)
		return;
		moveDir.x = moveDir.x - moveAcc.x;
		// Movement is per frame, not scaled by deltaTime.
		transform.Translate(moveDir.x, 0, moveDir.z);
		iTween.RotateTo(gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1f));
	}
}
