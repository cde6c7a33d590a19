using UnityEngine;

/// <summary>
/// Static class includes all the shake presets. You may add new preset by using CameraShakeInstance class.
/// If you want to save some preset and use it later - use CameraShakeInstance class instead of making extension for CameraShakePreset class.
/// </summary>
public static class CameraShakePresets
{
    /// <summary>
    /// Small bump by all axis
    /// </summary>
    public static CameraShakeInstance Bump
    {
        get
        {
            CameraShakeInstance instance = new CameraShakeInstance( 4f, 15f, 0f, 0.5f );
            instance.PositionInfluence = Vector3.one * 0.05f;
            instance.RotationInfluence = Vector3.one;
            return instance;
        }
    }

    /// <summary>
    /// Mostly results in y-axis camera shake, useful when something drops nearby the camera.
    /// </summary>
    public static CameraShakeInstance Drop
    {
        get
        {
            CameraShakeInstance instance = new CameraShakeInstance( 0.4f, 20f, 0f, 0.5f );
            instance.PositionInfluence = new Vector3( 0f, 0.15f, 0f );
            instance.RotationInfluence = new Vector3( 1.25f, 0f, 4f );
            return instance;
        }
    }
}
