/*
 * Shared static constants for camera move speed and its starting position.
 */
using UnityEngine;

public class defines
{
	public static readonly float CameraMoveSpeed = 110f;

	public static readonly Vector3 CameraStartPos = new Vector3(0f, -6.5f, -9.4f);
}
