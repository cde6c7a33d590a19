using UnityEngine;

public class CameraController : MonoBehaviour {
	private static float camDir = 0;
	
	public Transform bottomLimit;
	
	Vector3 camSpeed;

	public Camera mainCam;
	const float speed = 108;
	public Rigidbody rigid;
	
	Vector3 initPos;
	Quaternion initRot;
	private Vector3 mostBottom;
	private Vector3 mostBottomLocal;
	public float mostTop;

	public void resetCamera()
	{
		setSpeed(0);
		rigid.transform.position = initPos;
		rigid.velocity = Vector3.zero;
	}

	public void SetCamera()
	{
		initPos = defines.CameraStartPos;
		rigid.transform.position = initPos;



		RaycastHit hit;
		RaycastHit hitTop;

		
		float ratio = (float) Screen.height / (float)Screen.width;
		float size = 7.5f * ratio * 0.5f;
		mainCam.orthographicSize = size;

		if (Physics.Raycast(mainCam.ScreenPointToRay(new Vector2(mainCam.pixelWidth / 2.0f, 0)), out hit)) {
			mostBottom = hit.point;
		}
		bottomLimit.position = mostBottom + (0.07f * Vector3.up);
		mostBottomLocal = bottomLimit.localPosition;
		
		
		if (Physics.Raycast(mainCam.ScreenPointToRay(new Vector2(mainCam.pixelWidth / 2.0f, mainCam.pixelHeight)), out hitTop)) {
			mostTop = hitTop.point.y + 6.5f;
		}
	}

	public void SetCameraAfterPurchase()
	{
		initPos = new Vector3(0, -5.4f, -9.4f);
		if (!GameManager.isRunning)
		{
			rigid.transform.position = initPos;
		}
	}
	
	public void setSpeed(float f) {
		rigid.velocity = Vector2.up * speed * f * Time.fixedDeltaTime;
	}
	
	// Use this for initialization
	void Start()
	{
		SetCamera();
	}

	// Update is called once per frame
	void Update()
	{
		bottomLimit.localPosition = mostBottomLocal;
	}
}
