/*
 * Moves the boss sideways every frame, reversing direction past local x of 8 or -8, and slows it
 * while objects tagged teki sit near its x position. Start attaches a bossLeg component to every
 * object tagged leg. toEdge and toZero can form an iTween loop: each finished move calls toZero,
 * which picks the next edge and starts another move.
 */
using UnityEngine;

[System.Serializable]
public class boss_moving : MonoBehaviour
{
	bool colliding;
	float nextEdge;
	
	Vector3 movetoXYZ;
	
	float speed = 4.5f;
	int dir;
	
	public Transform player;
	Transform child;
		
	me_collision _me_collision;
	
	public virtual void Awake ()
	{
		_me_collision = (me_collision)GameObject.FindWithTag ("Player").GetComponent (typeof(me_collision));
		player = GameObject.FindWithTag ("Player").transform;
		
		iTween.Init (gameObject);
	}

	public virtual void Start ()
	{
		nextEdge = 9;
		dir = 1;
		colliding = false;
		
		GameObject[] legs = GameObject.FindGameObjectsWithTag ("leg");
		foreach (GameObject leg in legs) {
			leg.AddComponent(typeof(bossLeg));
		}
		
	}	

	public virtual void Update ()
	{
		if (pauseMenu.pauseFlag) return;
		if (_me_collision.gameOverStop) return;
		
		int dodgeNum	=5;
		foreach (GameObject tekiu in GameObject.FindGameObjectsWithTag("teki")){
			float tekiXu = tekiu.transform.position.x;
			// Each teki within 0.5 world units of the boss's x adds one to the divisor below,
			// starting from 5.
			if (tekiXu - 0.5 < transform.position.x && tekiXu + 0.5 > transform.position.x) dodgeNum++;
		}
		
		float locX = Mathf.Abs(transform.localPosition.x)/30*dir;
		// Step per frame is 1.5/dodgeNum plus |localX|/30, signed by dir: at local x 4 moving
		// right with no teki near, 0.3 + 0.133 = 0.433, so the boss speeds up toward the edges.
		float baseSpeed = dir * 1.5f/dodgeNum+locX;
		
		Vector3 pos = transform.position;
		pos.x += baseSpeed;
		transform.position = pos;
		
		// dir flips only after x passes ±8, so the boss can overshoot by up to one frame's step.
		if (transform.localPosition.x > 8)dir = -1;
		if (transform.localPosition.x < -8)dir = 1;
		
	}

	public virtual void toEdge (float toX)
	{
		iTween.MoveTo (
			gameObject,
			iTween.Hash ("x", toX, "time", speed, "islocal", true, "easetype", iTween.EaseType.linear,
			             "oncomplete", "toZero")
		);
	}

	public virtual void toZero ()
	{
		// Within ±7.5 nextEdge keeps its previous value, so a move that stops short is repeated
		// toward the same edge.
		if (transform.localPosition.x > 7.5) nextEdge = -9;//curl moving
		if (transform.localPosition.x < -7.5) nextEdge = 9;
		toEdge (nextEdge);
	}
	
	public virtual void waveCleared ()
	{
	}
	
	public virtual void Main ()
	{}
}
