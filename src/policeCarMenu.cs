using UnityEngine;

/// <summary>
/// The police cars shown behind the main menu.
/// </summary>
public class policeCarMenu : MonoBehaviour {

	public GameObject[] cars;

	public void hideCars(){
		for (int i = 0; i < cars.Length; i++) {
			cars [i].SetActive (false);
		}
	}

	public void showCars(){
		for (int i = 0; i < cars.Length; i++) {
			cars [i].SetActive (true);
		}
	}
}
