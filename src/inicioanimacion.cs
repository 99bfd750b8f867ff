using UnityEngine;

public class inicioanimacion : MonoBehaviour {
	/// <summary>
	/// This is static, so the last Start to run sets the shared origin for getTiempo.
	/// </summary>
	static float tiempoinicial;
	static float tiempo;
	// Use this for initialization
	void Start () {
		tiempoinicial = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public static float getTiempo(){
		return Time.time - tiempoinicial;
	}
}
