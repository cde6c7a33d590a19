/*
 * When an object named "Sphere" hits this block, its vertical velocity is set to that of the main
 * camera's Rigidbody and its horizontal velocity is kept; the main camera needs a Rigidbody.
 */
using UnityEngine;

public class BottomBlock : MonoBehaviour
{
    private Rigidbody CamRigitBody;

    void Start()
    {
        CamRigitBody = Camera.main.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject != null)
        {
            if (collision.gameObject.name.Equals("Sphere"))
            {
                Rigidbody rb = collision.gameObject.GetComponent<Rigidbody>();
                Vector3 v = rb.velocity;
                rb.velocity = new Vector3(v.x, CamRigitBody.velocity.y, v.z);
            }
        }
    }
}
