/*
 * Loads the scene "1st" at start, then destroys its own object.
 */
using System;
using UnityEngine;
[Serializable]
public class zeroScript : MonoBehaviour
{
	public virtual void Start()
	{
		Application.LoadLevel("1st");
		Destroy(gameObject);
	}
}
