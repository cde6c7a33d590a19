/*
 * Destroys any object tagged "Creator" that enters this object's 2D trigger.
 */
using UnityEngine;

public class LineSpawner : MonoBehaviour {

    public LevelGenerator levelGenerator;
    void OnTriggerEnter2D(Collider2D other)
    {
        var gameObj = other.gameObject;
        if (gameObj != null && gameObj.CompareTag("Creator"))
        {
            Destroy(gameObj);
        }
    }
}
