using UnityEngine;

public class CameraUtilities {
	/// <summary>
	/// Fast-multiply 2 Vector3's
	/// </summary>
	public static Vector3 MultiplyVectors( Vector3 v, Vector3 w ) {
		v.x *= w.x;
		v.y *= w.y;
		v.z *= w.z;
		return v;
	}
	/// <summary>
	/// Smooth Dampen a floating point vector.
	/// </summary>
	public static Vector3 SmoothDampEuler( Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime ) {
		// Create our euler result vector
		Vector3 eulerResult = Vector3.zero;
		// Smooth dampen our current euler vectors towards the target
		eulerResult.x = Mathf.SmoothDampAngle( current.x, target.x, ref velocity.x, smoothTime );
		eulerResult.y = Mathf.SmoothDampAngle( current.y, target.y, ref velocity.y, smoothTime );
		eulerResult.z = Mathf.SmoothDampAngle( current.z, target.z, ref velocity.z, smoothTime );
		return eulerResult;
	}
}
