using UnityEngine;

public class heliAttackManager : MonoBehaviour {
	public translate playerCarScript;
	float healthPerHit;
	public AudioClip hitSound;
	// Use this for initialization
	void Start () {
		// A health pref of 2, the value until one is saved, gives 0.125 per hit, so eight hits
		// empty the bar.
		healthPerHit = 0.25f/PlayerPrefs.GetFloat("health", 2);
		print (healthPerHit);
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.tag.Equals("rocket") || col.transform.tag.Equals("Bullet"))
		{		
			collisionEffect(transform);
			audio.PlayOneShot(hitSound);
		}
	}

	public void collisionEffect(Transform col)
	{
		// Hits do nothing once the player is dead or the level is clear.
		if(!playerCarScript.isDead && !translate.levelClear)
		{
			playerCarScript.healthbar.fillAmount -= healthPerHit;
			
			if(playerCarScript.healthbar.fillAmount>0)
			{														
				// Above speed 12 each hit slows the player by 5, and the killing hit does too.
				if(playerCarScript.speed_now>12)
				{
					playerCarScript.speed_now-=5f;
				}					
			}
			else
			{
				playerCarScript.crashFtn();
				if(playerCarScript.speed_now>12)
				{
					playerCarScript.speed_now-=5f;
				}
			}
		}
	}
	void movePlayerLeft(Transform playerRoot)
	{
		playerCarScript.UpdatedxPosition = playerRoot.position.x + 0.7f;	
		playerCarScript.rightSideAnimate();
		playerCarScript.moveRight = true;
	}
	void movePlayerRight(Transform playerRoot)
	{
		playerCarScript.UpdatedxPosition = playerRoot.position.x - 0.7f;
		playerCarScript.leftSideAnimate();
		playerCarScript.moveLeft = true;
	}

}
