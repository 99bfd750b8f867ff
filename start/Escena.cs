// The start: does Unity's part for the scripts in src/. It shows the loading screen for one frame,
// builds the AR scene in code, then runs a frame for each line typed on standard input and prints
// what the frame drew, logged, opened or captured, and the state of the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Escena {
	public static TrackableBehaviour objetivo;
	public static CustomEventHandler manejador;
	static GameObject camara;

	// Arguments: exterior (else the interior view), gato, congenitas, sinmodelos (the start panel).
	public static void Main(string[] args){
		GameObject.Destroy(Cargar());
		Construir(args);
		Imprimir();
		string linea;
		while (!Motor.cerrada && (linea = Console.ReadLine()) != null) {
			Paso(linea);
			Imprimir();
		}
	}

	// The loading screen, shown for the first frame, before the AR scene.
	public static GameObject Cargar(){
		GameObject carga = new GameObject("PantallaCarga");
		carga.AddComponent<PantallaCarga>();
		Paso("");
		Imprimir();
		return carga;
	}

	public static void Construir(params string[] args){
		bool sinModelos = args.Contains("sinmodelos");
		camara = new GameObject("ARCamera");
		camara.transform.position = new Vector3(0, 10, -10);
		GameObject sistema = new GameObject("Sistema");
		sistema.AddComponent<quitAndroid>();
		sistema.AddComponent<screenshoot>();
		sistema.AddComponent<inicioanimacion>();

		GameObject target = new GameObject("ImageTarget");
		objetivo = target.AddComponent<TrackableBehaviour>();
		manejador = target.AddComponent<CustomEventHandler>();
		manejador.exterior = args.Contains("exterior");
		manejador.gato = args.Contains("gato");
		manejador.congenitas = args.Contains("congenitas");
		manejador.punteroCerrado = Nuevo("punteroCerrado", target.transform).AddComponent<rotarCorazon>().transform;
		manejador.cerrado = Nuevo("cerrado", manejador.punteroCerrado);
		manejador.cerrado.AddComponent<Renderer>();
		// Sections 1 to 3 each turn under their pointer; section 4 has none.
		manejador.punteros = new Transform[3];
		List<GameObject> modelos = new List<GameObject>();
		for (int n = 1; n <= 4; n++) {
			Transform padre = target.transform;
			if (n < 4) padre = manejador.punteros[n - 1] = Nuevo("puntero" + n, padre).AddComponent<rotarCorazon>().transform;
			if (sinModelos) continue;
			GameObject modelo = Nuevo("modelo" + n, padre);
			GameObject parte = Nuevo("parte" + n, modelo.transform);
			parte.AddComponent<Renderer>();
			parte.AddComponent<MegaMorph>();
			modelos.Add(modelo);
		}
		if (!sinModelos) Nuevo("tabique", modelos[0].transform).AddComponent<Renderer>();
		manejador.modelos = modelos.ToArray();

		manejador.luzExterior = Prefab("luzExterior").transform;
		manejador.luzInterior = Prefab("luzInterior").transform;
		manejador.luzGato = Prefab("luzGato").transform;
		manejador.sangreA = Sangre("sangreA", sinModelos);
		manejador.sangreB = Sangre("sangreB", sinModelos);
		manejador.sangreC = Sangre("sangreC", sinModelos);
		// The scene's first frame runs each Start, so the tracker's handler is registered.
		Paso("");
	}

	static GameObject Nuevo(string nombre, Transform padre){
		GameObject g = new GameObject(nombre);
		g.transform.parent = padre;
		return g;
	}

	static GameObject Prefab(string nombre){
		GameObject g = new GameObject(nombre);
		g.prefab = true;
		return g;
	}

	// A blood prefab: its Animation, and two drops that encararSangre turns to the camera.
	static Transform[] Sangre(string nombre, bool sinModelos){
		if (sinModelos) return new Transform[0];
		GameObject sangre = Prefab(nombre);
		sangre.AddComponent<Animation>();
		sangre.AddComponent<encararSangre>().gotas = new GameObject[] { Nuevo("gota1", sangre.transform), Nuevo("gota2", sangre.transform) };
		return new Transform[] { sangre.transform };
	}

	// One line of input, then one frame: found, lost, click X Y, drag DX DY, key NAME, or empty.
	public static void Paso(string linea){
		Motor.salida.Clear();
		string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (p.Length > 0 ? p[0] : "") {
			case "found": objetivo.Informar(TrackableBehaviour.Status.TRACKED); break;
			case "lost": objetivo.Informar(TrackableBehaviour.Status.NOT_FOUND); break;
			case "click": Input.clic = new Vector2(float.Parse(p[1]), float.Parse(p[2])); break;
			case "drag": Input.toques.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(p[1]), float.Parse(p[2])) }); break;
			case "key": Input.teclas.Add((KeyCode) Enum.Parse(typeof(KeyCode), p[1])); break;
		}
		Motor.Frame();
	}

	static void Imprimir(){
		Console.WriteLine("-- frame, tiempo " + inicioanimacion.getTiempo().ToString("0.##"));
		foreach (string s in Motor.salida) Console.WriteLine("  " + s);
		if (camara) Arbol(camara.transform, "  ");
		if (objetivo) Arbol(objetivo.transform, "  ");
	}

	static void Arbol(Transform t, string sangria){
		Renderer r = t.GetComponent<Renderer>();
		Animation a = t.animation;
		Console.WriteLine(sangria + t.name + (t.gameObject.activeSelf ? "" : " oculto")
			+ (r ? (r.enabled ? " render on" : " render off") : "")
			+ (a ? (a.isPlaying ? " anima" : " quieta") : "")
			+ (t.rotation.eulerAngles.ToString() != "(0, 0, 0)" ? " rot " + t.rotation.eulerAngles : ""));
		foreach (Transform h in t) Arbol(h, sangria + "  ");
	}
}
