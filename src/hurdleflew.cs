/*
 * Knocks an obstacle away on the player's first hit: it frees the rigidbody, launches it with
 * yForce and zForce, hides it after 3 s and re-enables its collider after waitTime.
 */
using UnityEngine;

public class hurdleflew : MonoBehaviour {
	bool forceonce;
	public float yForce;
	public float zForce;
	public float waitTime;
	Transform player;
	// Use this for initialization
	void Start () {
		forceonce = true;
		player = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag.Equals("Player") && forceonce)
		{
			transform.rigidbody.constraints = RigidbodyConstraints.None;
			transform.rigidbody.velocity = new Vector3(0,yForce,zForce);
			transform.rigidbody.AddForce(new Vector3(0,yForce,zForce),ForceMode.Force);
			// Clearing forceonce stops later player hits from launching the obstacle again.
			forceonce = false;
			Invoke("disable",3f);
			Invoke("enableCollider",waitTime);
		}
	}
	void enableCollider()
	{
		transform.collider.enabled = true;
	}

	void disable()
	{
		transform.gameObject.SetActive(false);
	}
}
