/*
 * Handles the player ball's physics events and its shatter effect. Collisions and triggers are
 * ignored unless GameManager.isRunning is set. An Enemy hit records the height reached and ends
 * the game, and a Finish hit moves on to the next level. fractureAnimation swaps the ball for a
 * shattered copy, and setActive(true) later restores the ball and destroys that copy.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public GameObject ballShellPref;

    private GameObject fracturedBall;

    public GameObject fracturedBallPref;

    public Material glowMaterial;

    public TouchController touchController;

    public void fractureAnimation()
    {
        CameraShaker.Instance.Shake(CameraShakePresets.Bump);

        gameObject.SetActive(false);
        fracturedBall = Instantiate(fracturedBallPref, transform.parent);

        var shards = fracturedBall.transform.GetComponentsInChildren<Rigidbody>();
        fracturedBall.transform.position = transform.position;
        var velocity = GetComponent<Rigidbody>().velocity;
        fracturedBall.transform.Rotate(
            Random.Range(0f, 360f),
            Random.Range(0f, 360f),
            Random.Range(0f, 360f)
        );
        foreach (var rigidbody in shards)
        {
            // Every child with a Rigidbody must also have a MeshRenderer or this line throws; all
            // shards share the ball's material instance.
            rigidbody.GetComponent<MeshRenderer>().material = gameObject.GetComponent<MeshRenderer>().material;
            // Each shard gets the ball's velocity scaled by 1 to 2 per axis, plus an outward push
            // of 0.5 to 1.5 along its local offset. With ball velocity (0,4,0) and a piece at
            // (0.2,0,0), the result lies between (0.5,4,0) and (1.5,8,0).
            rigidbody.velocity = new Vector3(Random.Range(1f, 2f) * velocity.x,
                                    Random.Range(1f, 2f) * velocity.y,
                                    Random.Range(1f, 2f) * velocity.z) +
                                    rigidbody.transform.localPosition.normalized * Random.Range(0.5f, 1.5f);
        }
    }
   
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject == null || !GameManager.isRunning)
        {
            return;
        }
        
        if (collision.gameObject.CompareTag("Enemy"))
        {
            // The enemy's name is read as a number and the line one past it becomes the game-over
            // line. With data_column_length 100 and an enemy named 37, gameOverLine is 38 and
            // bestHeight rises to 62 if it was lower.
            LevelGenerator.gameOverLine = collision.gameObject.name.ToInt("Collided enemy name: " + collision.gameObject.name) + 1;
            if (GameManager.instance.levelGenerator.bestHeight < GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine)
            {
                GameManager.instance.levelGenerator.bestHeight = GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine;
            }
            GameManager.instance.gameOver(true);
        }
        else
        {
            if (collision.gameObject.CompareTag("Finish"))
            {
                GameManager.instance.nextLevel();
            }
        }
    }

    private IEnumerator DelayFinish()
    {
        yield return new WaitForSeconds(1f);
    }

    public float explosionforce = 10f;

    public float explosionradius = 2f;

    public void setActive(bool isActive)
    {
        if (isActive)
        {
            gameObject.SetActive(true);
            Destroy(fracturedBall);
            // Restores the Player layer and turns input back on; touchController.enabled follows
            // isActive in both cases.
            gameObject.layer = LayerMask.NameToLayer("Player");
            touchController.SetActive(true);
        }
        touchController.enabled = isActive;
    }

    public void setColorAndShape(Color color, int i)
    {
        GetComponent<MeshRenderer>().material = GameManager.instance.levelGenerator.materials[i];
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other == null || !GameManager.isRunning)
        {
            return;
        }
        
        if (other.CompareTag("Finish"))
        {       
            // The trigger path saves game data before advancing, while the collision path above
            // only advances.
            GameManager.instance.SaveGameData();
            GameManager.instance.nextLevel();
        }
    }

    public IEnumerator dropAnimation()
    {
        yield return new WaitForEndOfFrame();
    }
}
