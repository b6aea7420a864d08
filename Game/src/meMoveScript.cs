using UnityEngine;

/// <summary>
/// The player's move script: moving4vpadFiring under the name the other scripts use.
/// </summary>
[System.Serializable]
public class meMoveScript : moving4vpadFiring {
	public bool congrating;		//congratsScriptがセット
}
