// Stand-in for the Unity engine: the scene objects, components, frame loop, immediate-mode GUI,
// input, time, screen, resources, logging and Application that src/ calls, and no more. There is
// no renderer: what a frame draws, logs, opens, captures or quits is kept in Motor.salida.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	// The engine's part: runs frames and keeps what they did, for the start to print.
	public static class Motor {
		public static List<string> salida = new List<string>();
		public static bool cerrada;

		// Start once before a behaviour's first Update, then Update, LateUpdate and OnGUI on the active ones.
		public static void Frame(){
			Time.time += 0.1f;
			foreach (MonoBehaviour b in Activos()) if (!b.iniciado) { b.iniciado = true; b.Llamar("Start"); }
			foreach (MonoBehaviour b in Activos()) b.Llamar("Update");
			foreach (MonoBehaviour b in Activos()) b.Llamar("LateUpdate");
			foreach (MonoBehaviour b in Activos()) b.Llamar("OnGUI");
			Input.clic = null;
			Input.toques.Clear();
			Input.teclas.Clear();
		}

		static List<MonoBehaviour> Activos(){
			return GameObject.escena.Where(g => g.activeInHierarchy).SelectMany(g => g.componentes.OfType<MonoBehaviour>()).ToList();
		}

		public static void Reiniciar(){
			GameObject.escena.Clear();
			Resources.cargados.Clear();
			salida.Clear();
			cerrada = false;
			Time.time = 0;
			GUI.skin = null;
		}
	}

	public class Object {
		internal bool destruido;
		public virtual string name { get; set; }

		// True only while the object exists and isn't destroyed.
		public static implicit operator bool(Object o){
			return o != null && !o.destruido;
		}

		public static void Destroy(Object o){
			((GameObject) o).Destruir();
		}

		// Copies the GameObject with its components and children, and hands back the copy's
		// counterpart of what was passed. References inside the copy point at the copy.
		public static Object Instantiate(Object original){
			Component c = original as Component;
			GameObject raiz = c ? c.gameObject : (GameObject) original;
			Dictionary<Object, Object> mapa = new Dictionary<Object, Object>();
			GameObject copia = raiz.Copiar(mapa);
			copia.transform.parent = null;
			copia.name = raiz.name + "(Clone)";
			copia.prefab = false;
			foreach (Object o in mapa.Values)
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object valor = f.GetValue(o);
						Object v = valor as Object;
						Object[] lista = (valor as Object[])?.Clone() as Object[];
						if (v != null && mapa.ContainsKey(v)) f.SetValue(o, mapa[v]);
						if (lista == null) continue;
						for (int i = 0; i < lista.Length; i++) if (lista[i] != null && mapa.ContainsKey(lista[i])) lista[i] = mapa[lista[i]];
						f.SetValue(o, lista);
					}
			return mapa[original];
		}

		internal Object Clonar(Dictionary<Object, Object> mapa){
			return mapa[this] = (Object) MemberwiseClone();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string tipo) { return gameObject.GetComponent(tipo); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class MonoBehaviour : Component {
		internal bool iniciado;

		public static void print(object mensaje){
			Debug.Log(mensaje);
		}

		internal void Llamar(string metodo){
			MethodInfo m = GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (this && m != null) m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class GameObject : Object {
		public static List<GameObject> escena = new List<GameObject>();
		internal List<Component> componentes = new List<Component>();
		public Transform transform;
		private bool activo = true;
		// A prefab is outside the scene: neither it nor its children run or are found.
		public bool prefab;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			escena.Add(this);
		}

		public bool activeSelf { get { return activo; } }
		public bool activeInHierarchy { get { return activo && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool valor) { activo = valor; }

		public T AddComponent<T>() where T : Component, new(){
			T c = new T();
			c.gameObject = this;
			componentes.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return componentes.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string tipo) { return componentes.Find(c => c.GetType().Name == tipo); }

		public T[] GetComponentsInChildren<T>() where T : Component {
			return componentes.OfType<T>().Concat(transform.hijos.SelectMany(h => h.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public static GameObject Find(string nombre){
			return escena.Find(g => g.name == nombre && g.activeInHierarchy);
		}

		internal void Destruir(){
			foreach (Transform h in transform) h.gameObject.Destruir();
			transform.parent = null;
			foreach (Component c in componentes) c.destruido = true;
			destruido = true;
			escena.Remove(this);
		}

		internal GameObject Copiar(Dictionary<Object, Object> mapa){
			GameObject copia = (GameObject) Clonar(mapa);
			escena.Add(copia);
			copia.componentes = componentes.Select(c => (Component) c.Clonar(mapa)).ToList();
			copia.transform = (Transform) mapa[transform];
			copia.transform.hijos = new List<Transform>();
			foreach (Transform h in transform) h.gameObject.Copiar(mapa).transform.parent = copia.transform;
			return copia;
		}
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> hijos = new List<Transform>();
		private Transform padre;
		public Vector3 position;
		public Quaternion rotation;

		public Transform parent {
			get { return padre; }
			set {
				if (padre != null) padre.hijos.Remove(this);
				padre = value;
				if (padre != null) padre.hijos.Add(this);
			}
		}

		// Turns the forward axis towards the target; the roll stays 0, as with up = Vector3.up.
		public void LookAt(Transform objetivo, Vector3 worldUp){
			Vector3 d = objetivo.position - position;
			float x = -(float) Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
			float y = (float) Math.Atan2(d.x, d.z);
			rotation = Quaternion.Euler(new Vector3(x * 180 / (float) Math.PI, y * 180 / (float) Math.PI, 0));
		}

		public IEnumerator GetEnumerator() { return hijos.ToList().GetEnumerator(); }
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Animation : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class Material : Object { }

	// Named by its resource path; the placeholder image itself is not read.
	public class Texture2D : Object { }

	public class GUIStyle {
		public string name;
	}

	public class GUISkin : Object {
		public GUIStyle[] customStyles;
		// null for a style the skin lacks
		public GUIStyle GetStyle(string nombre) { return customStyles.FirstOrDefault(s => s.name == nombre); }
	}

	// Records each control; a Button is true when the frame's click falls inside its rect.
	public static class GUI {
		public static GUISkin skin;

		public static void Label(Rect r, string texto) { Label(r, texto, null); }
		public static void Label(Rect r, string texto, GUIStyle estilo) { Dibujar("Label", r, "\"" + texto + "\"", estilo); }
		public static bool Button(Rect r, string texto) { return Button(r, texto, null); }
		public static bool Button(Rect r, string texto, GUIStyle estilo) { return Dibujar("Button", r, "\"" + texto + "\"", estilo); }
		public static bool Button(Rect r, Texture2D icono) { return Dibujar("Button", r, icono.name, null); }

		static bool Dibujar(string control, Rect r, string contenido, GUIStyle estilo){
			Motor.salida.Add("dibuja " + control + " " + r + " " + contenido + (estilo != null ? " estilo " + estilo.name : ""));
			return Input.clic.HasValue && r.Contains(Input.clic.Value);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 up = new Vector3(0, 1, 0);
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")"; }
	}

	// Kept as its Euler angles, each in [0, 360), so that Euler and eulerAngles agree.
	public struct Quaternion {
		private Vector3 angulos;
		public Vector3 eulerAngles { get { return angulos; } }

		public static Quaternion Euler(Vector3 v){
			Quaternion q;
			q.angulos = new Vector3(Grados(v.x), Grados(v.y), Grados(v.z));
			return q;
		}

		static float Grados(float a) { return (a % 360 + 360) % 360; }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Time {
		public static float time;
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	// The start sets each frame's input: the click point (top left is 0 0), touches and keys held.
	public static class Input {
		public static Vector2? clic;
		public static List<Touch> toques = new List<Touch>();
		public static List<KeyCode> teclas = new List<KeyCode>();
		public static int touchCount { get { return toques.Count; } }
		public static Touch GetTouch(int i) { return toques[i]; }
		public static bool GetKey(KeyCode k) { return teclas.Contains(k); }
	}

	public static class Debug {
		public static void Log(object mensaje) { Motor.salida.Add("log " + mensaje); }
	}

	public static class Application {
		public static void OpenURL(string url) { Motor.salida.Add("abre " + url); }
		public static void Quit() { Motor.salida.Add("sale"); Motor.cerrada = true; }
		// No renderer: the request is recorded.
		public static void CaptureScreenshot(string archivo, int factor) { Motor.salida.Add("captura " + archivo + " a " + factor + "x"); }
	}

	// Reads the resources under Resources/ beside the program: a .png is a Texture2D, a .guiskin lists
	// the skin's custom styles a line each. Each is loaded once and named by its path.
	public static class Resources {
		internal static Dictionary<string, Object> cargados = new Dictionary<string, Object>();

		public static Object Load(string ruta){
			Object o;
			if (cargados.TryGetValue(ruta, out o)) return o;
			string carpeta = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(ruta));
			string archivo = Directory.Exists(carpeta) ? Directory.GetFiles(carpeta, Path.GetFileName(ruta) + ".*").FirstOrDefault() : null;
			if (archivo == null) return cargados[ruta] = null;
			if (archivo.EndsWith(".png")) o = new Texture2D();
			else o = new GUISkin { customStyles = File.ReadAllLines(archivo).Select(l => new GUIStyle { name = l }).ToArray() };
			o.name = ruta;
			return cargados[ruta] = o;
		}
	}
}
