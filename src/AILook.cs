using UnityEngine;

/// <summary>
/// Set once the helicopter has caught up with the player and starts following it.
/// </summary>
public class AILook : MonoBehaviour {

	public static bool followPlayer;
}
