using UnityEngine;

public class BaseObstacle : MonoBehaviour {
	
	void OnBecameInvisible() {
        Destroy(gameObject);
    }
   
}
