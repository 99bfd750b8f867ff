// Stand-in for MegaFiers' MegaMorph: only the morph's clock that src/ sets. Nothing is morphed.
using UnityEngine;

public class MegaMorph : MonoBehaviour {
	public float animtime;
}
