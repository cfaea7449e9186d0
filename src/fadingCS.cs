/*
 * Fades an Image through two flags polled each frame: fadeoutFtn raises alpha, swaps to lowering
 * it after 4 s, and 4 s later fadingFalse hides the image and clears both flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class fadingCS : MonoBehaviour {
	public Image fadingIMG;
	public bool fadeIN;
	public bool fadeOUT;
	private Color tempColor;

	public static fadingCS instance;
	// Use this for initialization
	void Start()
	{

		instance = this;
	}

	// Update is called once per frame
	void Update () 
	{
		 
		if(fadeOUT) {
			fadingIMG.enabled = true;
			tempColor = fadingIMG.color;
			// Alpha moves 0.015 per frame, so the rate depends on frame rate: at 60 fps it rises
			// 0.9 per second and reaches 1 in about 1.1 s, and Clamp01 holds it there.
			tempColor.a = Mathf.Clamp01(tempColor.a + 0.015f);
			fadingIMG.color = tempColor;
		
		}
		if(fadeIN) {
						fadingIMG.enabled = true;
			    		tempColor = fadingIMG.color;
						tempColor.a = Mathf.Clamp01(tempColor.a - 0.015f);
						fadingIMG.color = tempColor;							
				} 
	}
	public void fadeoutFtn() {
		fadeOUT = true;
		fadeIN = false;
		CancelInvoke ("fadingFalse");
		Invoke ("fadingSwitch", 4);
	}
	public void fadeinFtn()
	{		
		fadeIN = true;
		fadeOUT = false;
		CancelInvoke ("fadingSwitch");
		Invoke ("fadingFalse", 4);
	}
	public void fadingFalse()
	{
		fadingIMG.enabled = false;
		fadeIN = false;
		fadeOUT = false;
	}
	public void fadingSwitch()
	{	
		fadeinFtn();			
	}
	
	
}
