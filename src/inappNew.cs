/*
 * On pointer release, passes the name of the event system's selected object to InappFtn on the
 * InAppMenu found on the object named InApp, so that name chooses what InappFtn does.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class inappNew : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler{
	GameObject inappObject;
	InAppMenu inappScript;
	EventSystem eventSystem;
	// Use this for initialization
	void Start () {
		eventSystem = EventSystem.current;
		inappObject = GameObject.Find ("InApp");
		inappScript = inappObject.GetComponent<InAppMenu>();		
	}
	// Update is called once per frame
	void Update () {

	}
	public void OnPointerDown(PointerEventData eventData)
	{
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		print(eventSystem.currentSelectedGameObject.name);
		inappScript.InappFtn(eventSystem.currentSelectedGameObject.name);
	}
}
