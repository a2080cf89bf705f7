using UnityEngine;

public class ObjectDestroyer : MonoBehaviour {

	// Use this for initialization
	void Awake () {
      // Destroying in Awake removes the whole object as soon as it is loaded or instantiated.
      Destroy(gameObject);
	}
}
