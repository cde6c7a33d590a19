/*
 * Sizes the orthographic camera to the screen and places a bottom block and a top distance from
 * what the camera sees. It moves the camera upward through its Rigidbody velocity: scale 0 stops
 * it, and resetCamera returns it to the start position.
 */
using UnityEngine;

public class MyCameraController : MonoBehaviour
{
    public Transform bottomBlock;

    private static float camDir;

    private Quaternion initRot;

    public Camera mainCam;

    private Vector3 BottomOfCamBox;

    public float TopDistanceOfCameCenter;

    public Rigidbody cameraRigidBody;

    public void resetCamera()
    {
        setCameraDeltaTimeSpeedScale(0.0f);
        cameraRigidBody.transform.position =  defines.CameraStartPos;
        cameraRigidBody.velocity = Vector3.zero;
    }

    public void setCameraDeltaTimeSpeedScale(float scale)
    {
        cameraRigidBody.velocity = Vector2.up * defines.CameraMoveSpeed * scale * Time.fixedDeltaTime;
    }

    private void Start()
    {
        cameraRigidBody.transform.position = defines.CameraStartPos;

        // Orthographic size is half the view height, so a height of 7.5*h/w keeps the view 7.5
        // units wide on every screen; 1080x1920 gives 7.5*1.778/2, about 6.67.
        var f = (float) Screen.height / (float) Screen.width;
        var newSizeHalf = 7.5f * f / 2.0f;
        Camera.main.orthographicSize = newSizeHalf;

        RaycastHit hit;
        // The rays run after the resize so they hit at the new edges; with no collider hit,
        // bottomBlock stays put and TopDistanceOfCameCenter keeps its inspector value.
        if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector2(mainCam.pixelWidth / 2f, 0)), out hit))
        {
            BottomOfCamBox = hit.point;
            bottomBlock.position = new Vector3(BottomOfCamBox.x, BottomOfCamBox.y + 0.05F, BottomOfCamBox.z);
        }

        RaycastHit hitTop;
        if (Physics.Raycast(mainCam.ScreenPointToRay(new Vector2(mainCam.pixelWidth / 2f, mainCam.pixelHeight)), out hitTop))
        {
            TopDistanceOfCameCenter = hitTop.point.y + 6.5f;
        }
    }
}
