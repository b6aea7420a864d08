/*
 * Holds references to two objects, ad and pro; Awake and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class proSwitch
	: MonoBehaviour
{
		public GameObject ad;
		public GameObject pro;

		public virtual void Awake()
		{
		}

		public virtual void Update()
		{
		}

}
