using UnityEngine;

public class encararSangre : MonoBehaviour {
	public GameObject[] gotas;
	private GameObject camara; 
	// Use this for initialization
	void Start () {
		camara = GameObject.Find("ARCamera");
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate runs after the camera has moved, so the drops face its final pose.
		foreach(GameObject gota in gotas){
			gota.transform.LookAt(camara.transform, Vector3.up);
		}
	}
}
