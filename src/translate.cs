using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's car. The race starts when the car enters the start line; from then on it drives
/// forward at speed_now while the game is in play, and the run scores its whole metres. The finish
/// line clears the level.
/// </summary>
public class translate : MonoBehaviour {

	public static bool startGame;
	public static bool levelClear;
	public static string gameMode = "";

	public bool isDead, isCaught;
	public bool moveLeft, moveRight;
	public bool applyingBoost, applyingNitro;
	public float speed_now;
	public float UpdatedxPosition;
	public Image healthbar;
	public GUIControl guiControl;
	public heliControlScript heli;
	public AnimationClip rightTurn, leftTurn;

	void Start () {
		gameMode = "Play";
		levelClear = false;
		startGame = false;
	}

	void Update () {
		if(gameMode == "Play" && startGame && !isDead && !isCaught)
		{
			transform.Translate(Vector3.forward * speed_now * Time.deltaTime);
			scoreScript.distanceCovered += speed_now * Time.deltaTime;
			scoreScript.score = (int)scoreScript.distanceCovered;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.name.Contains("start"))
		{
			startGame = true;
		}
		else if(col.name.Contains("finish"))
		{
			guiControl.levelClearFtn();
		}
	}

	void OnCollisionEnter(Collision col)
	{
		scoreScript.noOfCollisions += 1;
	}

	public void crashFtn(){
		isDead = true;
		if(PlayerPrefs.GetInt("Life") > 0)
		{
			guiControl.reviveFtn();
		}
		else
		{
			guiControl.gameOverFtn();
		}
	}

	/// <summary>
	/// The revive panel's button: spends one life and goes on with the race where it stopped.
	/// </summary>
	public void reviveCarFtn(){
		PlayerPrefs.SetInt("Life", PlayerPrefs.GetInt("Life") - 1);
		PlayerPrefs.Save();
		isDead = false;
		healthbar.fillAmount = 1;
		guiControl.gameOverPanel.SetActive(false);
		guiControl.gamePlayPanel.SetActive(true);
		guiControl.maincamera.SetActive(true);
		guiControl.UICamera.SetActive(false);
		Time.timeScale = 1;
		AudioListener.volume = 1;
		heli.revive();
	}

	public void rightSideAnimate(){
		animation.Play(rightTurn.name, PlayMode.StopAll);
	}

	public void leftSideAnimate(){
		animation.Play(leftTurn.name, PlayMode.StopAll);
	}
}
