using UnityEngine;

public class meshRendFalse : MonoBehaviour {
	bool once;

	// Use this for initialization
	void Start () {
		once = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Each time the renderer turns on, it is hidden again two seconds later.
		if(gameObject.renderer.enabled && ! once)
		{	
			Invoke("makefalse",2);
			once = true;
		}
	}
	void makefalse()
	{
		gameObject.renderer.enabled = false;
		once = false;
	}
}
