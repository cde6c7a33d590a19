/*
 * Changes physics layers as objects pass through a hole. Objects tagged Friend, Enemy or Neutral
 * switch to HoleObstacle on entry and back to Obstacle on exit. The player becomes light, moves to
 * HolePlayer and is flagged inHole on entry. On exit, the player either falls through and ends the
 * game, or is restored.
 */
using UnityEngine;

public class HoleTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject != null)
        {
            if (collision.gameObject.CompareTag("Friend") || collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Neutral"))
            {
                collision.gameObject.SetLayer("HoleObstacle");
            }
            else if (collision.gameObject.CompareTag("Player"))
            {
                var player = collision.gameObject.GetComponentInParent<PlayerController>();
                if (player != null && player.touchController != null)
                    player.touchController.inHole = true;
                
                // Mass 1 here and 1000 on exit make the ball light only while it is inside the
                // hole.
                collision.gameObject.GetComponent<Rigidbody>().mass = 1;
                collision.gameObject.SetLayer("HolePlayer");
            }
        }
    }

    void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject != null)
        {
            if (collision.gameObject.CompareTag("Friend") || collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Neutral"))
            {
                collision.gameObject.SetLayer("Obstacle");
            }
            else if (collision.gameObject.CompareTag("Player"))
            {
                // A local z above 0.8 on exit counts as falling through the hole.
                if (collision.transform.localPosition.z > .8f)
                {
                    LevelGenerator.gameOverLine = transform.parent.name.ToInt("Collided enemy name: " + transform.parent.name) + 1;
                    if (GameManager.instance.levelGenerator.bestHeight < (GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine))
                        GameManager.instance.levelGenerator.bestHeight = (GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine);

                    // Passing false selects the drop animation instead of the fracture.
                    GameManager.instance.gameOver(false);
                }
                else
                {
                    collision.gameObject.GetComponent<Rigidbody>().mass = 1000;
                    collision.gameObject.SetLayer("Player");
                    var player = collision.gameObject.GetComponentInParent<PlayerController>();
                    if (player != null && player.touchController != null)
                        player.touchController.inHole = false;
                }
            }
        }
    }
}
