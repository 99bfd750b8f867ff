/*
 * Drives an augmented-reality heart viewer on a tracked image target. When the tracker reports the
 * target as found, it enables the child renderers and shows either the closed exterior model or
 * the first interior model. When tracking is lost, it hides them again. While the target is
 * visible, OnGUI asks a GUIObjeto menu for a choice and routes it through abrirCerrar into Fade,
 * which switches views. Fade keeps state between calls (the view index in actual, the spawned
 * light in luz, the blood clones in sangreAnt and the current pointer's rotarCorazon), which later
 * calls destroy or recenter before building the next view.
 */
using UnityEngine;

public class CustomEventHandler : MonoBehaviour, ITrackableEventHandler {

    // core
    public string animacion ;
    private TrackableBehaviour mTrackableBehaviour;
    /// <summary>
    /// Set on tracking found and cleared on tracking lost; OnGUI shows the menu only while it is
    /// true.
    /// </summary>
    private bool isRendered = false;
    private int numeromodelos;
    /// <summary>
    /// When set, Start replaces luzExterior with luzGato, so view 0 spawns that light prefab
    /// instead.
    /// </summary>
    public bool gato;
    public bool exterior;
    public GameObject cerrado;
    /// <summary>
    /// Fade views 1 to 3 activate modelos[0] to modelos[2], and view 4 activates modelos[3]; every
    /// other entry is deactivated.
    /// </summary>
    public GameObject[] modelos;
    public Material trasparente;
    private Material original;
    // menu
    private GUIObjeto menu;
    private int cadenaEstado;
    // sacar y meter
    private int actual;
    private float tiempo;
    MegaMorph MegaMor;
    private int c; //sangre
    private int b; //modelos
    private int d; //contador update
    //sangre
    public Transform[] sangreA;
    public Transform[] sangreB;
    public Transform[] sangreC;
    /// <summary>
    /// Clones spawned from sangreA, sangreB or sangreC for the current interior view; views 1 to 3
    /// destroy them before spawning their own.
    /// </summary>
    private Transform[] sangreAnt;
    private Transform sangre;
    //luz
    public Transform luzGato;
    public Transform luzExterior;
    public Transform luzInterior;
    /// <summary>
    /// Spawned light instance; it is destroyed before a new one is created and when tracking is
    /// lost, so only one is kept at a time.
    /// </summary>
    private Transform luz;

    public bool congenitas;
    //para que no se mueva el corazon
    private rotarCorazon rotarScript;
    public Transform[] punteros;
    public Transform punteroCerrado;

    void Start()
    {
        menu = new GUIObjeto();
        if (gato)
        { luzExterior = luzGato; }
        if (exterior)
        { //visto por fuera
        }//visto por dentro
        // Obtention of the number of models available
        numeromodelos = modelos.Length;
        for (int i = 0; i < modelos.Length; i++)
        {
        }
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        
        // Forces the lost state at startup so the renderers stay disabled until the tracker first
        // reports the target.
        OnTrackingLost();
    }

    /*Method that sets the current model in the scene*/
    private void abrirCerrar(int i)
    {
        // Selecting model and initialice it
        switch (i)
        {
            // Only 0 to 4 change actual. Any other value leaves it as it was, so Fade re-applies
            // the current view: at actual = 0, menu choice 3 calls abrirCerrar(-1), actual stays 0
            // and Fade(0) runs again.
            case 0:
                actual = 0;
                break;
            case 1:
                actual = 1;
                break;
            case 2:
                actual = 2;
                break;
            case 3:
                actual = 3;
                break;
            case 4:
                actual = 4;
                break;
        }
        Fade(actual);
    }

    private void Fade(int estado)
    {
        	switch(estado){ 
		case 0:
            if (rotarScript)
            { rotarScript.centrar(); }
            // GetComponent by name with an as cast gives null when the component is absent, which
            // the following if checks skip.
            rotarScript = punteroCerrado.GetComponent("rotarCorazon") as rotarCorazon;
			actual=0; 
			if(luz){
                Destroy(luz.gameObject);	
			}
            if (rotarScript)
            { rotarScript.centrar(); }
            if (cerrado != null)
            { luz = Instantiate(luzExterior) as Transform; luz.transform.parent = cerrado.transform; }
            if (rotarScript)
            { rotarScript.centrar(); }
            if (cerrado != null)
            { cerrado.SetActive(true); }
			// All interior models are hidden so only the closed model shows in view 0.
			for(int h = 0; h<modelos.Length; h++){
                modelos[h].SetActive(false);
			}
            if (punteroCerrado)
            {
                rotarScript.centrar();
            }
            else { Debug.Log("punteroExterior no encontrado"); }
			break;
		case 1:
            if (rotarScript)
            { rotarScript.centrar(); }
            rotarScript = punteros[0].GetComponent("rotarCorazon") as rotarCorazon;
			if(luz){
                Destroy(luz.gameObject);
			}
            // Removes the blood clones of the previous view before this view spawns its own.
            if ((sangreAnt != null))
            {
                for (d = 0; d < sangreAnt.Length; d++)
                {
                    Destroy(sangreAnt[d].gameObject);

                }
            }

            // In exterior mode, the closed shell is hidden while an interior model is shown.
            if (exterior)
            { cerrado.SetActive(false); }
			for(b=0; b<modelos.Length; b++){
				if(b==0){
                    modelos[b].SetActive(true);
					// Enumerating a transform visits its direct children; each one with a
					// MegaMorph gets animtime reset to 0, so its morph restarts whenever the model
					// is shown.
					foreach ( Transform t in modelos[b].transform ) { 
                        MegaMor = t.GetComponent("MegaMorph") as MegaMorph;
						if(MegaMor){print("funciona!!"+ t.name);
                        MegaMor.animtime = 0f;
						}else{print(t.name+"failed");}
					}
					print("tiempo+"+tiempo);
				}else{ 
                    modelos[b].SetActive(false);
				}	
			}
            if (rotarScript)
            { rotarScript.centrar(); }
            if (modelos.Length != 0)
            { luz = Instantiate(luzInterior) as Transform; luz.transform.parent = modelos[0].transform; }
				// The clone array matches the template array's length. Each clone plays its legacy
				// Animation and is parented to modelos[0] so it moves with the model.
				sangreAnt = new Transform[sangreA.Length];
				for(c=0; c<sangreA.Length; c++){
                    print(c + "C" + sangreA.Length);
                    sangreAnt[c] = Instantiate(sangreA[c]) as Transform;
                    sangreAnt[c].animation.Play();
                sangreAnt[c].transform.parent = modelos[0].transform;
				}
			break;
		case 2:
            if (rotarScript)
            { rotarScript.centrar(); }
            // Same sequence as view 1, using punteros[1], modelos[1] and sangreB.
            rotarScript = punteros[1].GetComponent("rotarCorazon") as rotarCorazon;
			if(luz){
                Destroy(luz.gameObject);
			}
            if ((sangreAnt != null))
            {
                for (d = 0; d < sangreAnt.Length; d++)
                {
                    Destroy(sangreAnt[d].gameObject);

                }
            }
            if (exterior)
            { cerrado.SetActive(false); }
			for(b=0; b<modelos.Length; b++){
				if(b==1){
                    modelos[b].SetActive(true);
					foreach ( Transform t in modelos[b].transform ) { 
                        MegaMor = t.GetComponent("MegaMorph") as MegaMorph;
						if(MegaMor){print("funciona!!"+ t.name);
                        MegaMor.animtime = 0f;
						}else{print(t.name+"failed");}
					}
					print("tiempo+"+tiempo);
				}else{ 
                    modelos[b].SetActive(false);
				}	
			}
			
            if (rotarScript)
            { rotarScript.centrar(); }
            if (modelos.Length != 0)
            { luz = Instantiate(luzInterior) as Transform; luz.transform.parent = modelos[1].transform; }
				sangreAnt = new Transform[sangreB.Length];
				for(c=0; c<sangreB.Length; c++){
                    print(c + "C" + sangreB.Length);
                    sangreAnt[c] = Instantiate(sangreB[c]) as Transform;
				
				sangreAnt[c].animation.Play();
                sangreAnt[c].transform.parent = modelos[1].transform;
				}
			break;
		case 3:
            if (rotarScript)
            { rotarScript.centrar(); }
            // Same sequence as view 1, using punteros[2], modelos[2] and sangreC.
            rotarScript = punteros[2].GetComponent("rotarCorazon") as rotarCorazon;
			if(luz){
                Destroy(luz.gameObject);
			}
            if ((sangreAnt != null))
            {
                for (d = 0; d < sangreAnt.Length; d++)
                {
                    Destroy(sangreAnt[d].gameObject);

                }
            }
            if (exterior)
            { cerrado.SetActive(false); }
			for(b=0; b<modelos.Length; b++){
				if(b==2){
                    modelos[b].SetActive(true);
					foreach ( Transform t in modelos[b].transform ) { 
                        MegaMor = t.GetComponent("MegaMorph") as MegaMorph;
						if(MegaMor){print("funciona!!"+ t.name);
                        MegaMor.animtime = 0f;
						}else{print(t.name+"failed");}
					}
					print("tiempo+"+tiempo);
				}else{ 
                    modelos[b].SetActive(false);
				}	
			}
			
            if (rotarScript)
            { rotarScript.centrar(); }
            if (modelos.Length != 0)
            { luz = Instantiate(luzInterior) as Transform; luz.transform.parent = modelos[2].transform; }
				sangreAnt = new Transform[sangreC.Length];
				for(c=0; c<sangreC.Length; c++){
                    print(c + "C" + sangreC.Length);
                    sangreAnt[c] = Instantiate(sangreC[c]) as Transform;
                    sangreAnt[c].animation.Play();
                
                    sangreAnt[c].transform.parent = modelos[2].transform;
				}
			break;
		// View 4 only switches the active model to modelos[3]; the light, blood clones and pointer
		// are left as they were.
		case 4:
            if (exterior)
            { cerrado.SetActive(false); }
			for(b=0; b<modelos.Length; b++){
				if(b==3){ 
                    modelos[b].SetActive(true);
				}else{
                    modelos[b].SetActive(false);
				}	
			}
			break;
	
		}
    }

    void OnGUI()
    {
        if (isRendered)
        {
            // The menu gets the exterior flag, current view, model count and congenitas, and
            // returns a code: 1 jumps to view 0, 2 to view 1, 3 and 4 step back or forward, 5
            // switches app, and any other value does nothing.
            switch (menu.mostrarMenu(exterior, actual, modelos.Length, congenitas))
            {
                case 1:
                    {
                        //original
                        abrirCerrar(0);
                        break;
                    }
                case 2:
                    {
                        //cerrado
                        abrirCerrar(1);
                        break;
                    }
                case 3:
                    {
                        abrirCerrar(actual - 1);
                        break;
                    }
                case 4:
                    {
                        abrirCerrar(actual + 1);
                        break;
                    }
                case 5:
                    {
                        cambiarApp();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
    }
    public void cambiarApp()
    {
        // Deactivates the object named ARCamera, then opens a store listing chosen by congenitas
        // and quits the application.
        GameObject.Find("ARCamera").SetActive(false);
        if (!congenitas)
        {
            Application.OpenURL("market://details?id=com.EvraRa.cardiologia3D");
            Application.Quit();
        }
        else
        {
            Application.OpenURL("market://details?id=com.evrara.corazonad");
            Application.Quit();
        }
    }

    #region ITrackableEventHandler members

    // Implementation of the ITrackableEventHandler function called when the
    // tracking state changes. This function is called every time tracking 
    // resumes/starts again on this target, or the tracking get lost.
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // DETECTED and TRACKED count as found; every other status is handled as lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    // Called when target is found
    private void OnTrackingFound()
    {
        // GetComponentsInChildren without arguments skips inactive objects, so only renderers
        // under active objects are enabled here.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();

        // Enable rendering:
        foreach (Renderer r in rendererComponents)
            r.enabled = true;

        isRendered = true;

            // Each detection resets the view: exterior mode starts at the closed view 0, otherwise
            // at interior view 1.
            if (exterior)
            {
                actual = 0; Fade(0);
            }//visto por fuera
            else
            {
                actual = 1; Fade(1);
            }//visto por dentro
    }
	
    // Called when target is lost
    private void OnTrackingLost()
    {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();

        // Disable rendering:
        foreach (Renderer r in rendererComponents)
            r.enabled = false;

        // Of the spawned objects, only the light is removed on loss; the pointer is recentered,
        // and the next detection rebuilds the view through Fade.
        if ((luz))
        {
            Destroy(luz.gameObject);
        }
        if (rotarScript)
        {
            rotarScript.centrar();
        }
        isRendered = false;
    }

    #endregion
}
