using UnityEngine;

public class PantallaCarga : MonoBehaviour {
	public bool nivel;
	private GUISkin customskin;
	// Use this for initialization
	void Start () {

		customskin = (GUISkin) Resources.Load("Botones/corazon");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI(){
		GUI.skin=customskin;
		// The label covers the whole screen, and its text placement follows the skin's label
		// style.
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "Loading...");
	}
}
