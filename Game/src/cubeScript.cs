/*
 * Declares an empty component whose only member is an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class cubeScript : MonoBehaviour {
	
	public virtual void Main ()
	{}
}
