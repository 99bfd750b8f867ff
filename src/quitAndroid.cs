using UnityEngine;

public class quitAndroid : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is the Android back key, and GetKey stays true while it is held.
		if (Input.GetKey(KeyCode.Escape)) {
			Debug.Log("espacio");
			GameObject camara = GameObject.Find("ARCamera");
			if (camara != null) camara.SetActive(false);
			Application.Quit();
		}
	}
}
