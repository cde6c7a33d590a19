/*
 * Steers a ball rigidbody from mouse or touch drags during physics steps, and the first press
 * outside UI starts the game. Update latches presses that fall in frames without a physics step so
 * FixedUpdate still sees them. While a drag is held and the game runs, each step adds a velocity
 * change that carries the ball with the camera rigidbody and pushes it along the drag. With no
 * button held, it pulls the ball toward the camera's velocity instead. Setting inHole stops all of
 * this until SetActive(true) clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour
{
    public bool inHole = false;

    public float clampDelta = 42f;
    public float sensitivity = .12f;
    Vector3 lastMousePos = Vector3.zero;
    bool mouseDown = false;
    /// <summary>
    /// Marks that FixedUpdate ran since the last Update; Unity runs a frame's fixed steps before
    /// that frame's Update.
    /// </summary>
    bool fixedStepThisFrame = false;

    public Rigidbody rb;

    void Update()
    {
        // A press in a frame that had no physics step waits for the next one.
        if (Input.GetMouseButtonDown(0) && !fixedStepThisFrame) mouseDown = true;
        // Cleared after the check so each frame starts unmarked.
        fixedStepThisFrame = false;
    }

    bool IsTouchedGUIObjects()
    {
        //创建指向位置的光线
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();

        EventSystem.current.RaycastAll(eventData, results);
        // A hit from any raycaster counts as touching GUI.
        return results.Count > 0;
    }

    void FixedUpdate()
    {
        fixedStepThisFrame = true;
        if (!inHole)
        {
            if (Input.GetMouseButtonDown(0) || mouseDown)
            {
                mouseDown = false;
                // A press over UI returns before the game can start and before lastMousePos is
                // recorded.
                if (IsTouchedGUIObjects())
                {
                    return;
                }

                if (!GameManager.isRunning && GameManager.isReady)
                {
                    VFXController.instance.StopBallStartFX();
                    GameManager.instance.startGame();
                    VFXController.instance.PlayBallRunParticle();
                }

                // Anchors the drag so the first held step measures from the press point.
                lastMousePos = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0))
            {
            }
            else if (Input.GetMouseButton(0))
            {
                // This is previous minus current, so moving 10 px right gives (-10, 0, 0).
                Vector3 delta = lastMousePos - Input.mousePosition;
                lastMousePos = Input.mousePosition;

                if (GameManager.isRunning)
                {
                    // A fast swipe of 100 px is cut to a length of 42, which caps the steering
                    // push at 5.04.
                    delta = Vector3.ClampMagnitude(delta, clampDelta);

                    Vector3 force = (GameManager.instance.cameraController.cameraRigidBody.velocity / 4.2f);

                    // Negating delta makes steering follow the finger in screen axes: the 10 px
                    // right move gives +1.2 on x. The -velocity/5 term damps the ball's own
                    // motion.
                    Vector3 steering = -(delta * sensitivity) - rb.velocity/5;

                    rb.AddForce(force + steering, ForceMode.VelocityChange);
                }
            }
            else if (rb.velocity.y <= GameManager.instance.cameraController.cameraRigidBody.velocity.y)
            {
                // This applies only while the ball rises no faster than the camera. For example,
                // with the ball at rest and the camera moving at (0, 10, 0), the lerp gives (0, 2,
                // 0), so the ball gains about 0.48 upward.
                Vector3 follow = Vector3.Lerp(rb.velocity, GameManager.instance.cameraController.cameraRigidBody.velocity, 0.2f) / 4.2f - rb.velocity / 5;
                rb.AddForce(follow, ForceMode.VelocityChange);
            }
        }
    }

    public void SetActive(bool isActive)
    {
        // Passing false changes nothing.
        if (isActive)
        {
            inHole = false;
            rb.transform.localPosition = Vector3.zero;//ball原点位置
            // Vector2.zero converts to a zero Vector3, which stops the ball completely.
            rb.velocity = Vector2.zero;
        }
    }
}
