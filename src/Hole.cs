/*
 * Lays out a hole from a level cell's scale, position and rotation. The scale becomes bridge
 * length and thickness, and the hole is clamped inside a track half-width of 3.849. A hole pushed
 * past the edge swaps that side's half-circle for a wall.
 */
using UnityEngine;

public class Hole : MonoBehaviour
{
	public Transform bridge;
	public Transform layerChanger;

	public Transform leftHalfCircle;
	public Transform leftWall;

	public Transform rightHalfCircle;
	public Transform rightWall;

	public void SetAppearance(Vector3 scale, Vector3 position, int rotation)
	{
		// The scale is given in tenths: (50, 5) becomes length 4 and thickness 0.5.
		scale.x = (scale.x / 10) - 1;
		scale.y = scale.y / 10f;

		float x;

		// With length 4, thickness 0.5 and rotation 0, maxX = 3.849 - 0.4 - 2 = 1.449 and maxXSafe
		// = 1.849.
		float maxX = 3.849f - scale.y * 0.8f - scale.x / 2 * Mathf.Cos(rotation * Mathf.Deg2Rad);
		float maxXSafe = maxX + 0.4f;

		float maxAbsoluteX = 3.849f;

		// Positions inside the safe band are only clamped. Beyond it, the hole is snapped flush to
		// that edge.
		if (position.x.IsBetween(-maxXSafe, maxXSafe))
		{
			x = Mathf.Clamp(position.x, -maxX, maxX);
		}
		else if (position.x < 0)
		{
			leftHalfCircle.gameObject.SetActive(false);

			leftWall.gameObject.SetActive(true);

			leftWall.SetLocalScaleY(scale.y);
			leftWall.SetLocalPositionX(-scale.x / 2);

			// Puts the left end, at -length/2, on -3.849. For length 4 this gives x = -1.849.
			x = -maxAbsoluteX + scale.x / 2;
		}
		else
		{
			rightHalfCircle.gameObject.SetActive(false);

			rightWall.gameObject.SetActive(true);

			rightWall.SetLocalScaleY(scale.y);
			rightWall.SetLocalPositionX(scale.x / 2);

			x = maxAbsoluteX - scale.x / 2;
		}

		transform.SetPositionX(x);
		transform.rotation = Quaternion.Euler(0, 0, rotation);

		rightHalfCircle.SetLocalPositionX(scale.x / 2);
		rightHalfCircle.SetLocalScaleX(scale.y);
		rightHalfCircle.SetLocalScaleY(scale.y);

		leftHalfCircle.SetLocalPositionX(-scale.x / 2);
		leftHalfCircle.SetLocalScaleX(scale.y);
		leftHalfCircle.SetLocalScaleY(scale.y);

		bridge.SetLocalScaleX(scale.x);
		bridge.SetLocalScaleY(scale.y);

		layerChanger.localScale = new Vector3(scale.x + 1.12f, scale.y - 0.2f, scale.y - 0.2f);
	}
}
