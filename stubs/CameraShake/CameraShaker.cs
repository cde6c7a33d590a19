// Stand-in for the camera-shake package (outside code): shakes added with Shake move the shaker's transform by a fading Perlin-noise offset.
using System.Collections.Generic;
using UnityEngine;

public class CameraShakeInstance
{
    public float Magnitude, Roughness;
    public Vector3 PositionInfluence = Vector3.one * 0.15f;
    public Vector3 RotationInfluence = Vector3.one;

    readonly float fadeInTime, fadeOutTime;
    float fade, tick;
    bool fadingIn = true;

    public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
    {
        Magnitude = magnitude;
        Roughness = roughness;
        this.fadeInTime = fadeInTime;
        this.fadeOutTime = fadeOutTime;
        tick = Random.Range(-100f, 100f);
    }

    public bool IsFinished => !fadingIn && fade <= 0f;

    // Advances one frame; returns the noise offset (magnitude x fade), which is zero once finished.
    internal Vector3 Step(float dt)
    {
        if (fadingIn)
        {
            fade = fadeInTime > 0f ? fade + dt / fadeInTime : 1f;
            if (fade >= 1f) { fade = 1f; fadingIn = false; }
        }
        else
        {
            fade = fadeOutTime > 0f ? fade - dt / fadeOutTime : 0f;
            if (fade < 0f) fade = 0f;
        }
        if (IsFinished) return Vector3.zero;
        tick += dt * Roughness * fade;
        float s = Magnitude * fade;
        return new Vector3(Mathf.PerlinNoise(tick, 0f) - 0.5f, Mathf.PerlinNoise(0f, tick) - 0.5f, Mathf.PerlinNoise(tick, tick) - 0.5f) * s;
    }
}

public class CameraShaker : MonoBehaviour
{
    public static CameraShaker Instance;

    public List<CameraShakeInstance> cameraShakeInstances = new List<CameraShakeInstance>();

    Vector3 lastPosOffset, lastRotOffset;

    void Awake()
    {
        Instance = this;
    }

    public CameraShakeInstance Shake(CameraShakeInstance shake)
    {
        cameraShakeInstances.Add(shake);
        return shake;
    }

    void LateUpdate()
    {
        float dt = Time.deltaTime;
        Vector3 pos = Vector3.zero, rot = Vector3.zero;
        for (int i = cameraShakeInstances.Count - 1; i >= 0; i--)
        {
            var s = cameraShakeInstances[i];
            Vector3 n = s.Step(dt);
            if (s.IsFinished) { cameraShakeInstances.RemoveAt(i); continue; }
            pos += Vector3.Scale(n, s.PositionInfluence);
            rot += Vector3.Scale(n, s.RotationInfluence);
        }
        if (!pos.Equals(lastPosOffset)) transform.localPosition += pos - lastPosOffset;
        if (!rot.Equals(lastRotOffset)) transform.localEulerAngles += rot - lastRotOffset;
        lastPosOffset = pos;
        lastRotOffset = rot;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }
}
