/*
 * Moves an obstacle from integer level data. The setters scale the raw numbers into a speed
 * vector, spin, start delay and boomerang frequency. Awake needs the Rigidbody and runs first.
 * setSpeedVector must come before setBoomerangOrFriction, because the boomerang branch derives
 * cntrVec from spdVec. ApplyMotion waits until the obstacle is below the camera's top edge, waits
 * the delay, releases physics and records startPos; a boomerang enables Update, which then
 * oscillates the body around startPos, and any other motion keeps its velocity. The first
 * collision with anything other than the floor adds drag, swaps the physics material and removes
 * this component.
 */
using System.Collections;
using UnityEngine;

public class CustomMotion : MonoBehaviour
{
	public float bmrg;

	public Vector3 cntrVec;

	public float delay;

	public int pattern;

	public Rigidbody rigid;

	public Vector3 rot;

	public Vector3 spdVec;

	public float startingTime;

	public Vector3 startPos;

	private void Awake()
	{
		rigid = GetComponent<Rigidbody>();
		// Update stays off until ApplyMotion has set startPos and startingTime; otherwise
		// MovePosition would pull the body toward the zero vector.
		enabled = false;
		StartCoroutine("ApplyMotion");
	}

	private bool isStartMotion()
	{
		return transform.position.y < GameManager.instance.cameraController.transform.position.y + GameManager.instance.cameraController.TopDistanceOfCameCenter;
	}

	private IEnumerator ApplyMotion()
	{
		yield return new WaitUntil(isStartMotion);
		yield return new WaitForSeconds(delay);
		rigid.isKinematic = false;
		startPos = rigid.position;
		gameObject.SetLayer("Obstacle");
		rigid.angularVelocity = rot;
		if (Mathf.Approximately(bmrg, 0f))
		{
			rigid.velocity = spdVec;
		}
		startingTime = Time.time;
		enabled = !Mathf.Approximately(bmrg, 0f);
	}

	protected void OnCollisionEnter(Collision other)
	{
		if (!other.gameObject.CompareTag("Floor") && other.gameObject != null && !rigid.isKinematic)
		{
			StopCoroutine("ApplyMotion");
			GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[1];
			rigid.drag = 0.8f;
			rigid.angularDrag = 0.8f;
			Destroy(this);
		}
	}

	public void setAngularVelocity(Vector3 angularVelocity)
	{
		// Raw spin is divided by 6: an input of (0,0,30) gives (0,0,5) rad/s.
		rot = angularVelocity / 6f;
	}

	public void setBoomerangOrFriction(int boomerang, int frictionOrPattern)
	{
		if (boomerang == 0)
		{
			// Tenths: a value of 5 gives drag and angular drag of 0.5.
			rigid.angularDrag = frictionOrPattern / 10f;
			rigid.drag = frictionOrPattern / 10f;
			if (frictionOrPattern == 0 && GetComponent<Collider>())
			{
				GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[0];
			}
		}
		else
		{
			pattern = frictionOrPattern;
			// Rotates spdVec by -90° in the XY plane: (1,0,0) becomes (0,-1,0), perpendicular to
			// the main swing.
			cntrVec = new Vector3(spdVec.y, -spdVec.x, 0f);
			rigid.angularDrag = 0f;
			rigid.drag = 0f;
			GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[0];
		}
		// Angular frequency in radians per second: a boomerang value of 20 gives 1 rad/s, a full
		// cycle of about 6.3 s.
		bmrg = boomerang / 20f;
	}

	public void setDelay(float entryTime)
	{
		// Tenths of a second: an entry time of 15 gives a 1.5 s delay after the obstacle comes
		// into view.
		delay = entryTime / 10f;
	}

	public void setSpeedVector(int speed, int directionXY, int directionZ)
	{
		// Spherical direction with magnitude speed × 0.083. directionXY is the angle in the XY
		// plane, and directionZ tilts the vector toward -z. For example, speed 12, XY 90 and Z 0
		// give about (0, 0.996, 0).
		spdVec = speed * Mathf.Cos(Mathf.Deg2Rad * directionXY) * Vector3.right * 0.083f * Mathf.Cos(Mathf.Deg2Rad * directionZ) + speed * Mathf.Sin(Mathf.Deg2Rad * directionXY) * Vector3.up * 0.083f * Mathf.Cos(Mathf.Deg2Rad * directionZ) + speed * Mathf.Sin(Mathf.Deg2Rad * directionZ) * Vector3.back * 0.083f;
	}

	private void Update()
	{
		switch (pattern)
		{
		case 1:
			// Pattern 1 adds spdVec·sin + cntrVec·(1−cos), which traces a closed ellipse through
			// startPos. At ωt = π/2 the offset is spdVec + cntrVec, and at ωt = π it is 2·cntrVec.
			rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * bmrg) - cntrVec * Mathf.Cos((Time.time - startingTime) * bmrg) + cntrVec);
			break;
		case 2:
			// Pattern 2 adds a sideways wobble at twice the main frequency, scaled by bmrg·0.4,
			// giving a figure-eight around startPos.
			rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * bmrg) + cntrVec * bmrg * 0.4f * Mathf.Sin((Time.time - startingTime) * bmrg * 2f));
			break;
		default:
			// The default pattern swings back and forth along spdVec with amplitude |spdVec|, and
			// starts at startPos when t = 0.
			rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * bmrg));
			break;
		}
	}
}
