using UnityEngine;

public class ParticleAutoDestruct : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Two seconds after Start the object is destroyed, not pooled.
        Invoke("Destruct", 2f);
	}
	
	void Destruct () {
		Destroy(gameObject);
	}
}
