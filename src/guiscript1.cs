using UnityEngine;
using UnityEngine.UI;
using useful;

public class guiscript1 : MonoBehaviour {

    void Start () {

    }

    // Update is called once per frame
    void Update () {
	
	}
}
