using UnityEngine;

public class ParticleAdjust : MonoBehaviour {

	public ParticleSystem[] particle;

	// Use this for initialization
	void Start () {
        // Destroys the whole object one second after it starts, whatever the particles are doing.
        Destroy(gameObject,1f);
	}
}
