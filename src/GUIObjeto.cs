/*
 * Draws a touch menu with Unity's immediate-mode GUI and returns the clicked button as a code,
 * with 0 meaning none. The constructor loads the skin and icons once, and mostrarMenu must then
 * run inside OnGUI every frame. It shows either a centered panel with one button, or a bottom bar
 * of 100-pixel icon buttons chosen by exterior, i and total.
 */
using UnityEngine;

public class GUIObjeto{
	private GUISkin customskin;
	private Texture2D[] iconos;
	private bool skip;
	public GUIObjeto(){
		customskin = (GUISkin) Resources.Load("Botones/corazon");
		// Icons are loaded in pairs with the same number, one from the Botones folder and one from
		// BotonDesactivado. Each branch below picks one member of a pair.
		iconos=new Texture2D[10];
		iconos[0]=(Texture2D) Resources.Load("Botones/Botones/01");
		iconos[1]=(Texture2D) Resources.Load("Botones/BotonDesactivado/01");
		iconos[2]=(Texture2D) Resources.Load("Botones/Botones/02");
		iconos[3]=(Texture2D) Resources.Load("Botones/BotonDesactivado/02");
		iconos[4]=(Texture2D) Resources.Load("Botones/Botones/04");
		iconos[5]=(Texture2D) Resources.Load("Botones/BotonDesactivado/04");
		iconos[6]=(Texture2D) Resources.Load("Botones/Botones/05");
		iconos[7]=(Texture2D) Resources.Load("Botones/BotonDesactivado/05");
		iconos[8]=(Texture2D) Resources.Load("Botones/Botones/06");
		iconos[9]=(Texture2D) Resources.Load("Botones/BotonDesactivado/06");
	}
	public int mostrarMenu(bool exterior,int i,int total,bool conge){
		GUI.skin=customskin;
		if (GUI.skin.GetStyle ("panel2") == null) Debug.Log ("panel2 perdido!!");
		// Panel mode is used only when exterior is false and total is 0, and it is drawn only
		// while skip is false.
		if (!exterior && total==0){
			if (!skip){
				if (conge){
					if (GUI.skin.GetStyle ("panel1") == null) Debug.Log ("panel1 perdido!!");else Debug.Log ("panel1 found!!");
	        		GUI.Label(new Rect(Screen.width/2 - 175, Screen.height/2-235, 350,470), string.Empty, GUI.skin.GetStyle("panel1"));
				}else{
	        		GUI.Label(new Rect(Screen.width/2 - 175, Screen.height/2-235, 350,470), string.Empty, GUI.skin.GetStyle("panel2"));
				}
				// The button sits 20 px inside the panel's left edge and 90 px above its bottom,
				// because the panel spans from height/2-235 to height/2+235.
				if (GUI.Button(new Rect(Screen.width/2 - 175 +20, Screen.height/2+235-90, 310,70), string.Empty, GUI.skin.GetStyle("btnGO"))) {
					return 5;
				}
			}
		}else{
			if (exterior && i!=0){
				if (GUI.Button (new Rect (0, Screen.height - 100, 100, 100), iconos [0])) {
					return 1;
				}
				if (GUI.Button (new Rect (100, Screen.height - 100, 100, 100), iconos [3])){
					return 1;
				}
			}else if (exterior && i==0){
				if (GUI.Button (new Rect (0, Screen.height - 100, 100, 100), iconos [1])){}
				if (GUI.Button (new Rect (100, Screen.height - 100, 100, 100), iconos [2])){
					return 2;
				}
			}else{
				if (GUI.Button (new Rect (0, Screen.height - 100, 100, 100), iconos [1])){
					return 2;
				}
				if (GUI.Button (new Rect (100, Screen.height - 100, 100, 100), iconos [3])){
					return 2;
				}
			}
			GUI.Label(new Rect(200, Screen.height-100, Screen.width - 200 -300, 100),string.Empty);
			// Example: with exterior false, i=1 and total=3, the left buttons return 2, this slot
			// shows the inert iconos[5] because i is not above 1, and iconos[6] below returns 4.
			if (i>1){
				if (GUI.Button(new Rect(Screen.width-300,Screen.height-100,100,100),iconos[4])){
					return 3;
				}
			}else{
				if (GUI.Button(new Rect(Screen.width-300,Screen.height-100,100,100),iconos[5])){
				}
			}
			if (i<total && i!=0){
				if (GUI.Button(new Rect(Screen.width-200,Screen.height-100,100,100),iconos[6])){
					return 4;
				}
			}else{
				if (GUI.Button(new Rect(Screen.width-200,Screen.height-100,100,100),iconos[7])){
				}
			}
		}
		// This button is drawn in every mode. A click deactivates the ARCamera object and then
		// quits.
		if (GUI.Button(new Rect(Screen.width-100,Screen.height-100,100,100),iconos[8])){
			GameObject.Find("ARCamera").SetActive(false);
			Application.Quit();
		}
		return 0;
	}	
}
