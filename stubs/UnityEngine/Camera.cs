// Stand-in for the game engine's Camera (orthographic only) and Screen.
// It is not the engine: a plain replacement with only the members the scripts call.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
			}
		}

		// Screen origin at the bottom left; z is the distance along the camera's forward axis.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3((local.x / halfWidth + 1) * Screen.width / 2, (local.y / halfHeight + 1) * Screen.height / 2, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
			var local = new Vector3((position.x * 2 / Screen.width - 1) * halfWidth, (position.y * 2 / Screen.height - 1) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
		}
	}

	public static class Screen
	{
		public static int width = 1136;
		public static int height = 640;
	}
}
