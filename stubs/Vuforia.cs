// Stand-in for Vuforia's tracker: the target's behaviour and its handlers. The camera that finds the
// target is a device; here the start reports found or lost through Informar.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler {
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour {
	public enum Status { NOT_FOUND, DETECTED, TRACKED }
	private Status estado;
	private List<ITrackableEventHandler> manejadores = new List<ITrackableEventHandler>();

	public void RegisterTrackableEventHandler(ITrackableEventHandler manejador){
		manejadores.Add(manejador);
	}

	// Hands each registered handler the previous and the new status.
	public void Informar(Status nuevo){
		Status anterior = estado;
		estado = nuevo;
		foreach (ITrackableEventHandler m in manejadores) m.OnTrackableStateChanged(anterior, nuevo);
	}
}
