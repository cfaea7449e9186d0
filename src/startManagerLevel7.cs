/*
 * Runs a level intro: this object and the police car drive forward until translate.startGame is
 * set, the light panel appears after six seconds, a start trigger plays the camera clip and one
 * second later hides the fade image's parent, the camera and the police car, and hitting a barrier
 * shows it, shakes the camera and plays a sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class startManagerLevel7 : MonoBehaviour {

	public Image fadeoutImage;
	public GameObject lightPanel;
	public GameObject policeCar;
	public GameObject camera;
	public AnimationClip camStart;
	float alphaValue;
	public AudioClip hitSound;
	public frictionEffect camshake;
	public GameObject barrier;
	void Start () {
		Invoke("showLights", 6f);
	}

	void showLights()
	{
		lightPanel.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(!translate.startGame)
		{
			// Moves 10 units per second along local forward, so a 0.02 s frame moves 0.2 units.
			transform.Translate(10* Time.deltaTime * Vector3.forward);
			policeCar.transform.Translate(10* Time.deltaTime * Vector3.forward);
		}
	
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.name.Contains("start"))
		{
			camera.animation.Play(camStart.name, PlayMode.StopAll);
			// The camera clip plays for one second before fadeOut hides it.
			Invoke("fadeOut", 1f);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		// Substring match, so any collider whose name contains "barrier" triggers this.
		if(col.transform.name.Contains("barrier"))
		{
			barrier.SetActive(true);
			camshake.shakeCameraEffect();
			transform.audio.PlayOneShot(hitSound);
		}
	}
	void fadeOut()
	{
		fadeoutImage.transform.parent.gameObject.SetActive (false);
		camera.SetActive(false);
		policeCar.SetActive(false);
	}
	IEnumerator fadingOut()
	{
		yield return new WaitForSeconds(0.25f);
		while(true)
		{
			alphaValue += 0.10f;
			fadeOut();
			yield return new WaitForSeconds(0.1f);
		}
	}
}
