/*
 * Runs a helicopter that chases the player's car along z on level 8 only, firing two launchers
 * while it is ahead of the car. Each frame of play, Update calls adjustSpeed, which steers speed
 * through flags: shouldAdopt lets speed climb, and matchSpeed gates the matching rules. Once the
 * heli leads by over 50 units, it copies the car's speed and starts fireBullet.
 */
using UnityEngine;
using System.Collections;

public class heliControlScript : MonoBehaviour {
	public Transform player;
	public float speed = 5f;
	bool resetSpeed=true;
	bool check=true;
	public translate playerScript;
	float maxSpeed;
	public bool playerSpeedOnce;
	public bool followPlayer;
	public WeaponLauncher weaponScript;
	public WeaponLauncher weaponScript1;
	bool startFire;
	public GameObject policeCar;
	public GameObject fireSound;

	bool matchSpeed;
	bool shouldAdopt;
	bool movingLeft;
	bool movingRight;
	// Use this for initialization
	void Start () {
		shouldAdopt = false;
		matchSpeed = true;
		
		fireSound.audio.volume = PlayerPrefs.GetFloat("soundValue");
		audio.volume = PlayerPrefs.GetFloat("soundValue");
		policeCar.audio.volume = PlayerPrefs.GetFloat("soundValue");
		startFire = true;
		followPlayer = false;
		playerSpeedOnce = true;
		maxSpeed = 50f;
		// On any other level the object deactivates itself, so Update and the chase never run.
		if(PlayerPrefs.GetInt("levels")==8)
		{
			Invoke("activePoliceCar",6f);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	void activePoliceCar()
	{
		policeCar.SetActive(true);
		followPlayer = true;
		transform.audio.Play();
	}
	public void revive()
	{
		shouldAdopt = true;
		resetSpeed = true;
		fireSound.SetActive(false);
		followPlayer = false;
		speed = 2f;
		StopCoroutine("fireBullet");
		startFire = true;
		matchSpeed = true;
		transform.eulerAngles = Vector3.zero;
		// Drops the heli 50 units back at speed 2; because shouldAdopt is set, speed_up raises the
		// speed once following resumes after 5 s.
		transform.position -= new Vector3(0,0,50);
		Invoke("startFollow",5);
	}
	void startFollow()
	{
		followPlayer = true;
	}
	void rotateAround()
	{
		if(transform.eulerAngles.y < 180f)
		{
			transform.animation.Play("heliTurn", PlayMode.StopAll);
		}
	}
	void resetSpeedFtn()
	{
		matchSpeed = false;
	}
	void resetMatchSpeed()
	{
		matchSpeed = true;
	}
	void adjustSpeed()
	{
		if(followPlayer && !translate.levelClear)
		{
			if(shouldAdopt && matchSpeed)
			{
					speed_up ();
			}
			
			if(playerScript.applyingBoost || playerScript.applyingNitro)
			{
				// A boost while the heli leads by over 50 schedules resetSpeedFtn once per boost;
				// 5 s later matchSpeed turns false and the speed decays.
				if(transform.position.z > player.transform.position.z + 50f && matchSpeed)
				{		
					if(resetSpeed)
					{
						playerSpeedOnce = true;
						CancelInvoke("resetSpeedFtn");
						Invoke ("resetSpeedFtn", 5f);
						resetSpeed = false;
					}
				}
			}
			if(!playerScript.applyingBoost && !playerScript.applyingNitro)
			{
				resetSpeed = true;
			}
			
		
			if(playerScript.speed_now > 25f && !playerScript.applyingNitro && matchSpeed)
			{
				if(transform.position.z < player.transform.position.z-3f)
				{
				}
				
				else if(transform.position.z > player.transform.position.z+50f)
				{
					rotateAround();
				}
				// Lowers speed by 0.5 per frame while the car is above 25; starting from 2, it
				// goes to 1.5, then 1, then 0.5, and then stops.
				if(transform.position.z > player.transform.position.z+50f && speed >= 1f)
				{			
					speed-=.5f;			
				}
			}
			if(playerScript.speed_now < 25f && !playerScript.applyingNitro && matchSpeed)
			{
				if(transform.position.z < player.transform.position.z-3f)
				{
				}
				else if(transform.position.z > player.transform.position.z+50f)
				{
					rotateAround();
				}
			}
			if(transform.position.z > player.transform.position.z+50f && matchSpeed)
			{
				adopt_player_speed();
				shouldAdopt = false;
				matchSpeed = true;
			}
			// Falling over 20 behind re-enables speed_up, which adds 0.5 per frame while speed is
			// below maxSpeed, 50.
			if(transform.position.z < player.transform.position.z - 20f)
			{
				shouldAdopt = true;
				resetSpeed = true;
			}
			if(transform.position.z < player.transform.position.z + 5f)
			{
				StopCoroutine("fireBullet");
				fireSound.SetActive(false);
				startFire = true;
				transform.eulerAngles = Vector3.zero;
			}
			if(!matchSpeed)
			{
				if(speed >= 1f)
				{
					speed-=.5f;
				}
				// When the slowed heli drops just behind the car, it takes the car's speed, and
				// matchSpeed returns 2 s later; playerSpeedOnce allows only one copy.
				if(transform.position.z < player.transform.position.z - 1f && playerSpeedOnce)
				{
					CancelInvoke("resetMatchSpeed");
					Invoke("resetMatchSpeed",2f);
					speed = playerScript.speed_now;
					playerSpeedOnce = false;
				}
				
			}
		}
		else if(translate.levelClear)
		{
			transform.position -= new Vector3(0,0,5);
		}		
	}
	void adopt_player_speed()
	{	
		// Speed is copied and firing begins only while the car is not changing lane or using
		// nitro.
		if(!playerScript.moveLeft && !playerScript.moveRight && !playerScript.applyingNitro)
		{
			AILook.followPlayer = true;
			speed = playerScript.speed_now;
					
			if(startFire)
			{
				// Starting the coroutine by its string name lets the StopCoroutine("fireBullet")
				// calls stop it.
				StartCoroutine("fireBullet");
				startFire=false;
			}
		}
	}

	void stopFireFtn()
	{
		if(!startFire)
		{
			startFire=true;
			StopCoroutine("fireBullet");
		}
	}
	IEnumerator fireBullet()
	{	
		yield return new WaitForSeconds(.2f);
		while(true)
		{
			if(translate.gameMode.Equals("Play") && translate.startGame && !playerScript.isCaught && !playerScript.isDead)
			{
				// Shots fire only while the heli is ahead of the car; otherwise the loop waits
				// 0.175 s and checks again.
				if(transform.position.z > player.transform.position.z)
				{
					weaponScript.Shoot();
					weaponScript1.Shoot();
					
				}
			}
			yield return new WaitForSeconds(.175f);
		}
		
	}
	void speed_up()
	{
		if(speed < maxSpeed)
			speed+=.5f;
	}
	
	// Update is called once per frame
	void Update () {
		if(translate.gameMode.Equals("Play") && translate.startGame && !playerScript.isCaught)
		{
			adjustSpeed();
			transform.Translate(transform.forward * speed *Time.deltaTime);
			// Keeps only the z the heli reached, pinning x to 0 and height to 12.
			transform.position = new Vector3(0,12, transform.position.z);
		}
	}
	
}
