/*
 * Lets a one-finger drag rotate the object and restores its starting pose on demand.
 */
using UnityEngine;

public class rotarCorazon : MonoBehaviour {
	private Vector3 possInicial;
	private Quaternion rotacionInicial;
	private float velocidad=2f;
	// Use this for initialization
	void Start () {
		possInicial=transform.position;
		rotacionInicial=transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount == 1) {
			// Movement is read only after the first frame of the touch.
			if (Input.GetTouch(0).phase != TouchPhase.Began){
				Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
				// Each dragged pixel turns the object 2 degrees. For example, a 10-pixel rightward
				// drag lowers the yaw by 20.
				float rotX = touchDeltaPosition.y * velocidad ;
				float rotY = touchDeltaPosition.x * velocidad ;
				Vector3 obj = transform.rotation.eulerAngles;
				obj.y -= rotY; 
				obj.x -= rotX;
				transform.rotation = Quaternion.Euler(obj);
			}
		}
	}

	public void centrar(){
		transform.rotation=rotacionInicial;
		transform.position=possInicial;
	}
}
