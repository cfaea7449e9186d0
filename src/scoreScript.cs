using UnityEngine;

/// <summary>
/// The figures of the current run; Start clears them for a new run.
/// </summary>
public class scoreScript : MonoBehaviour {

	public static int score;
	public static int numberOfNearMiss;
	public static int noOfCollisions;
	// Metres driven this run.
	public static float distanceCovered;
	public static int reward;

	void Start () {
		score = 0;
		numberOfNearMiss = 0;
		noOfCollisions = 0;
		distanceCovered = 0;
		reward = 0;
	}
}
