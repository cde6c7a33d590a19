/*
 * Breaks a glass obstacle when the hit is hard enough or the player touches it. It hides itself,
 * spawns the fractured prefab indexed by glassType at the same place and sibling slot, and pushes
 * every piece with part of the impact velocity.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class Glass : MonoBehaviour
{
    public int glassType = -1;

    void BreakOnCollision(Vector3 velocity)
    {
        gameObject.SetActive(false);

        VibrationManager.Vibrate(HapticTypes.LightImpact);

        // The pieces are rotated by a random multiple of 90° around z.
        var fracturedGlass = Instantiate(GameManager.instance.levelGenerator.fracturedObstacles[glassType],
            transform.position, transform.rotation * Quaternion.Euler(0, 0, Random.Range(0, 4) * 90), transform.parent)
            .transform;

        // Marks this glass as broken, so the guard in OnCollisionEnter rejects any further hits.
        glassType = -1;

        GameManager.instance.levelGenerator.allObstacles.Add(fracturedGlass.gameObject);

        fracturedGlass.SetSiblingIndex(transform.GetSiblingIndex());

        fracturedGlass.gameObject.name = gameObject.name;
        fracturedGlass.localScale = transform.localScale;

        foreach (Transform t in fracturedGlass)
        {
            t.GetComponent<Rigidbody>().velocity = velocity;
        }

        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision other)
    {
        // A sqrMagnitude of 400 is a relative speed of 20. Each piece gets a quarter of that
        // velocity, so a speed of 24 becomes 6.
        if (glassType != -1 && (other.relativeVelocity.sqrMagnitude > 400 || other.gameObject.CompareTag("Player")))
            BreakOnCollision(other.relativeVelocity / 4);
    }
}
