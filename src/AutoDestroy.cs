/*
 * Destroys its own GameObject once its renderer is no longer seen by any camera.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	void OnBecameInvisible(){
		Destroy(gameObject);
	}
}
