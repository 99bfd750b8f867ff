/*
 * Each test resets the engine's static state, builds the scene with chosen arguments, then feeds
 * input lines through Escena.Paso and checks what the frames recorded in Motor.salida along with
 * the objects' active flags, renderers, children and rotations. Since the scene list, output,
 * input and loaded resources are all static, tests must run one at a time, as the assembly
 * attribute below enforces.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One scene at a time: the engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TrabajosTest {
	// Clicks on the bar of a 1280x720 screen: the two left buttons, previous, next and quit.
	const string Izquierdo = "click 50 670", Derecho = "click 150 670", Anterior = "click 1030 670", Siguiente = "click 1130 670", Salir = "click 1230 670";

	/// <summary>
	/// Reiniciar must come first: otherwise the previous test's objects stay in escena, and Objeto
	/// could return one of them by name.
	/// </summary>
	static void Iniciar(params string[] args){
		Motor.Reiniciar();
		Escena.Construir(args);
	}

	/// <summary>
	/// Unlike GameObject.Find, this ignores activeInHierarchy, so it also finds hidden objects and
	/// prefabs, taking the first match by name.
	/// </summary>
	static GameObject Objeto(string nombre) { return GameObject.escena.Find(g => g.name == nombre); }
	static string[] Hijos(GameObject g) { return g.transform.Cast<Transform>().Select(t => t.name).ToArray(); }
	static string Giro(string nombre) { return Objeto(nombre).transform.rotation.eulerAngles.ToString(); }
	/// <summary>
	/// List.Contains compares whole entries, so the control string must give the full line, with
	/// rect, text and any style.
	/// </summary>
	static bool Dibujado(string control) { return Motor.salida.Contains("dibuja " + control); }
	/// <summary>
	/// Uses activeSelf, so a model counts as shown even when its parent pointer is hidden.
	/// </summary>
	static bool[] Visibles() { return Escena.manejador.modelos.Select(m => m.activeSelf).ToArray(); }
	/// <summary>
	/// Distinct reduces the flags, so one false means every renderer under the target is off; a mix
	/// gives two values.
	/// </summary>
	static bool[] Renders() { return Escena.objetivo.GetComponentsInChildren<Renderer>().Select(r => r.enabled).Distinct().ToArray(); }

	// The bar's icons as drawn: "-" marks a disabled one.
	static string Iconos(){
		// An icon button's line ends with the texture's resource path, so its last two characters
		// give the icon's number; a line naming a disabled texture gets a "-" prefix.
		return string.Join(" ", Motor.salida.Where(s => s.Contains("Botones/")).Select(s => (s.Contains("Desactivado") ? "-" : "") + s.Substring(s.Length - 2)));
	}

	/// <summary>
	/// Finding the target again must add exactly one light clone, which shows that losing it
	/// removes the earlier clone.
	/// </summary>
	[Theory]
	[InlineData("gato", "luzGato(Clone)")]
	[InlineData("", "luzExterior(Clone)")]
	public void Rastreo_exterior_abre_el_corazon_cerrado_y_lo_recoge_al_perderse(string gato, string luz){
		Iniciar("exterior", gato);
		Assert.Equal(new[] { false }, Renders());
		Escena.Paso("found");
		Assert.Equal(new[] { true }, Renders());
		Assert.True(Escena.manejador.cerrado.activeSelf);
		Assert.Equal(new[] { false, false, false, false }, Visibles());
		Assert.Equal(new[] { luz }, Hijos(Escena.manejador.cerrado));
		Assert.Equal("-01 02 -04 -05 06", Iconos());
		Escena.Paso("drag 10 5");
		Escena.Paso("lost");
		Assert.Equal(new[] { false }, Renders());
		Assert.Empty(Hijos(Escena.manejador.cerrado));
		Assert.Equal("(0, 0, 0)", Giro("punteroCerrado"));
		Assert.Equal("", Iconos());
		Escena.Paso("found");
		Assert.Equal(new[] { luz }, Hijos(Escena.manejador.cerrado));
	}

	/// <summary>
	/// Section n is reached with n-1 clicks on next, starting from section 1.
	/// </summary>
	[Theory]
	[InlineData(1, "sangreA(Clone)")]
	[InlineData(2, "sangreB(Clone)")]
	[InlineData(3, "sangreC(Clone)")]
	public void Seccion_muestra_su_modelo_con_su_luz_y_su_sangre(int n, string sangre){
		Iniciar();
		MegaMorph morph = Objeto("parte" + n).GetComponent<MegaMorph>();
		morph.animtime = 5;
		Escena.Paso("found");
		Assert.Contains("log tabiquefailed", Motor.salida);
		for (int i = 1; i < n; i++) Escena.Paso(Siguiente);
		Assert.Equal(Enumerable.Range(1, 4).Select(m => m == n).ToArray(), Visibles());
		Assert.Equal(0f, morph.animtime);
		GameObject modelo = Escena.manejador.modelos[n - 1];
		Assert.Contains("luzInterior(Clone)", Hijos(modelo));
		Assert.Contains(sangre, Hijos(modelo));
		Assert.True(Objeto(sangre).GetComponent<Animation>().isPlaying);
		// Only the copies' roots are renamed, so the drops under the blood clone keep their names;
		// two matches means one light and one blood clone, with none left over from earlier
		// sections.
		Assert.Equal(2, GameObject.escena.Count(g => g.name.EndsWith("(Clone)")));
		Escena.Paso("drag 10 5");
		Escena.Paso("lost");
		Assert.Equal("(0, 0, 0)", Giro("puntero" + n));
	}

	/// <summary>
	/// abrirCerrar is non-public, so it is called by reflection with -1 and 5; the later previous
	/// click going from section 4 to 3 shows the index stayed at 4.
	/// </summary>
	[Fact]
	public void Seccion_4_muestra_el_ultimo_modelo_y_fuera_de_0_a_4_se_queda_la_actual(){
		Iniciar();
		Escena.Paso("found");
		for (int i = 0; i < 3; i++) Escena.Paso(Siguiente);
		Assert.Equal(new[] { false, false, false, true }, Visibles());
		MethodInfo abrirCerrar = typeof(CustomEventHandler).GetMethod("abrirCerrar", BindingFlags.Instance | BindingFlags.NonPublic);
		abrirCerrar.Invoke(Escena.manejador, new object[] { -1 });
		abrirCerrar.Invoke(Escena.manejador, new object[] { 5 });
		Escena.Paso(Anterior);
		Assert.Equal(new[] { false, false, true, false }, Visibles());
	}

	[Fact]
	public void Barra_exterior_dibuja_y_atiende_sus_iconos_en_cada_estado(){
		Iniciar("exterior");
		Escena.Paso("found");
		Escena.Paso(Izquierdo);
		Escena.Paso(Siguiente);
		Escena.Paso(Anterior);
		Assert.True(Escena.manejador.cerrado.activeSelf);
		Escena.Paso(Derecho);
		Assert.False(Escena.manejador.cerrado.activeSelf);
		Assert.Equal(new[] { true, false, false, false }, Visibles());
		// The click frame draws the bar before its state changes, so an empty frame records the
		// bar in its new state.
		Escena.Paso("");
		Assert.Equal("01 -02 -04 05 06", Iconos());
		Escena.Paso(Anterior);
		Escena.Paso(Siguiente);
		Escena.Paso("");
		Assert.Equal("01 -02 04 05 06", Iconos());
		Escena.Paso(Siguiente);
		Escena.Paso(Siguiente);
		Escena.Paso(Siguiente);
		// The third next click at section 4 changes nothing, so its own frame already shows 05
		// disabled.
		Assert.Equal("01 -02 04 -05 06", Iconos());
		Assert.Equal(new[] { false, false, false, true }, Visibles());
		Escena.Paso(Derecho);
		Assert.True(Escena.manejador.cerrado.activeSelf);
		Assert.Equal(new[] { false, false, false, false }, Visibles());
	}

	[Fact]
	public void Barra_interior_tiene_abrir_y_cerrar_apagados_que_vuelven_a_la_seccion_1(){
		Iniciar();
		Escena.Paso("found");
		Assert.Equal("-01 -02 -04 05 06", Iconos());
		Escena.Paso(Siguiente);
		Escena.Paso(Izquierdo);
		Assert.Equal(new[] { true, false, false, false }, Visibles());
	}

	/// <summary>
	/// The click at 640 540 falls inside the GO button's rect, which spans x 485 to 795 and y 505
	/// to 575.
	/// </summary>
	[Theory]
	[InlineData("congenitas", "panel1", "abre market://details?id=com.evrara.corazonad")]
	[InlineData("", "panel2", "abre market://details?id=com.EvraRa.cardiologia3D")]
	public void Panel_de_inicio_y_su_boton_GO_abren_la_tienda(string congenitas, string panel, string tienda){
		Iniciar("sinmodelos", congenitas);
		Escena.Paso("found");
		Assert.True(Dibujado("Label (465, 125, 350, 470) \"\" estilo " + panel));
		Assert.True(Dibujado("Button (485, 505, 310, 70) \"\" estilo btnGO"));
		Assert.Equal("06", Iconos());
		Escena.Paso("click 640 540");
		Assert.Null(GameObject.Find("ARCamera"));
		Assert.Contains(tienda, Motor.salida);
		Assert.True(Motor.cerrada);
	}

	/// <summary>
	/// Resources caches each path, so the scene loads this same edited skin and finds the style
	/// missing.
	/// </summary>
	[Theory]
	[InlineData("panel1")]
	[InlineData("panel2")]
	public void Piel_sin_un_estilo_lo_da_por_perdido(string estilo){
		Iniciar("sinmodelos", "congenitas");
		GUISkin piel = (GUISkin) Resources.Load("Botones/corazon");
		piel.customStyles = piel.customStyles.Where(s => s.name != estilo).ToArray();
		Escena.Paso("found");
		Assert.Contains("log " + estilo + " perdido!!", Motor.salida);
	}

	[Fact]
	public void Boton_salir_apaga_la_camara_y_sale(){
		Iniciar("exterior");
		Escena.Paso("found");
		Escena.Paso(Salir);
		Assert.Null(GameObject.Find("ARCamera"));
		Assert.True(Motor.cerrada);
	}

	[Fact]
	public void Pantalla_de_carga_dibuja_Loading_con_la_piel(){
		Motor.Reiniciar();
		Escena.Cargar();
		Assert.True(Dibujado("Label (0, 0, 1280, 720) \"Loading...\""));
		Assert.Equal("Botones/corazon", GUI.skin.name);
	}

	/// <summary>
	/// Dragging 10 5 rotates x by -2 × 5 = -10 and y by -2 × 10 = -20, which Quaternion keeps as
	/// 350 and 340. The Began touch goes through Motor.Frame directly, because Paso only adds Moved
	/// touches.
	/// </summary>
	[Fact]
	public void Arrastrar_gira_2_grados_por_pixel_sin_la_fase_Began_y_centrar_lo_devuelve(){
		Iniciar();
		Escena.Paso("found");
		Escena.Paso("drag 10 5");
		Assert.Equal("(350, 340, 0)", Giro("puntero1"));
		Input.toques.Add(new Touch { phase = TouchPhase.Began, deltaPosition = new Vector2(10, 5) });
		Motor.Frame();
		Assert.Equal("(350, 340, 0)", Giro("puntero1"));
		Escena.Paso("lost");
		Assert.Equal("(0, 0, 0)", Giro("puntero1"));
	}

	/// <summary>
	/// The camera sits at (0, 10, -10) and the drops at the origin, so LookAt gives x = -atan2(10,
	/// 10) = -45, kept as 315, and y = atan2(0, -10) = 180. Instantiate points the clone's gotas at
	/// its own drops, and the prefab never runs, so its drops stay at zero.
	/// </summary>
	[Fact]
	public void Gotas_de_sangre_miran_a_la_camara(){
		Iniciar();
		Escena.Paso("found");
		Escena.Paso("");
		Transform clon = Objeto("sangreA(Clone)").transform;
		Assert.All(clon.Cast<Transform>(), g => Assert.Equal("(315, 180, 0)", g.rotation.eulerAngles.ToString()));
		Assert.All(Escena.manejador.sangreA[0].Cast<Transform>(), g => Assert.Equal("(0, 0, 0)", g.rotation.eulerAngles.ToString()));
	}

	[Fact]
	public void Tecla_atras_apaga_la_camara_y_sale(){
		Iniciar();
		Escena.Paso("key Escape");
		Assert.Null(GameObject.Find("ARCamera"));
		Assert.True(Motor.cerrada);
		// Paso doesn't check Motor.cerrada (only Main's loop does), so a second Escape still runs
		// a frame and logs the exit.
		Escena.Paso("key Escape");
		Assert.Contains("sale", Motor.salida);
	}

	[Fact]
	public void Boton_de_captura_pide_la_imagen_a_8_veces(){
		Iniciar();
		Escena.Paso("click 5 5");
		Assert.True(Dibujado("Button (0, 0, 10, 10) \"\""));
		Assert.Contains("captura Screenshot.png a 8x", Motor.salida);
	}

	/// <summary>
	/// Construir's frame brings Time.time to 0.1 and runs each Start; three more frames reach 0.4,
	/// so the expected 0.3 is the span since that Start, checked to three decimals.
	/// </summary>
	[Fact]
	public void Reloj_cuenta_desde_el_ultimo_Start(){
		Iniciar();
		for (int i = 0; i < 3; i++) Escena.Paso("");
		Assert.Equal(0.3f, inicioanimacion.getTiempo(), 3);
	}
}
