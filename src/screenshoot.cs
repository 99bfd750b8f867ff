using UnityEngine;

public class screenshoot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI(){
		if(GUI.Button(new Rect(0,0,10,10), "") ) {
			// Factor 8 saves at eight times screen resolution, rewriting the same file each time.
			Application.CaptureScreenshot("Screenshot.png", 8);
		}
	}
}
