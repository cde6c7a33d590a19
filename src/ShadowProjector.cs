/*
 * Renders a transparent shadow texture from an orthographic camera added to this object and
 * projects it through the Projector on the same object. Start fetches the Projector before
 * InitProjector uses it, then aims the object along a scene light. Nothing updates until
 * StartProjector sets isStart. After that, each LateUpdate fits the renderers added with
 * AddRenderer into one box that sizes the light camera. The projector then copies that camera's
 * shape so the projected shadow lines up with what was drawn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Script.Utils;

public class ShadowProjector : MonoBehaviour
{
    public bool isBounds = true;

    private List<Renderer> shadowCasterList = new List<Renderer>();
    public float boundsOffset = 1;

    private UnityEngine.Projector projector;
    private bool isStart = false;
    private UnityEngine.Camera lightCamera;
    private UnityEngine.RenderTexture shadowTex;
    private UnityEngine.BoxCollider boundsCollider;

    public Shader shadowReplaceShader;

    void Awake()
    {
        // These overwrite inspector values, so every instance starts with bounds fitting on and an
        // offset of 1.
        isBounds = true;
        boundsOffset = 1;
        shadowReplaceShader = Shader.Find("UnityEffects/ShadowReplace");
    }

    public void StartProjector(bool bounds)
    {
        // Each call empties the caster list, so renderers must be added again afterwards.
        shadowCasterList.Clear();

        if (isStart == false)
        {
            isStart = true;
        }
        isBounds = bounds;
    }

    public bool AddRenderer(Renderer r)
    {
        if (!r)
        {
            return false;
        }

        // Renderers are refused while bounds fitting is off, as are null renderers and duplicates.
        if (isBounds == false)
        {
            return false;
        }
        if (!r)
        {
            return false;
        }
        if (shadowCasterList.Contains(r))
        {
            return false;
        }

        shadowCasterList.Add(r);
        return true;
    }

    public void ChangeQuality()
    {
        SetQuality();
    }

    private void SetQuality()
    {
    }

    private void InitProjector()
    {
        if (lightCamera != null)
            return;


        lightCamera = this.gameObject.AddComponent<Camera>();
        lightCamera.useOcclusionCulling = false;
        lightCamera.orthographic = true;
        lightCamera.nearClipPlane = 0;
        lightCamera.clearFlags = CameraClearFlags.SolidColor;
        lightCamera.backgroundColor = new Color(0, 0, 0, 0);

        int resolution = 1024;

        shadowTex = new RenderTexture(resolution, resolution, 0, RenderTextureFormat.ARGB32);
        shadowTex.filterMode = FilterMode.Bilinear;
        shadowTex.isPowerOfTwo = true;
        shadowTex.hideFlags = HideFlags.None;
        SetQuality();
        lightCamera.targetTexture = shadowTex;
        // Objects are drawn with the replacement shader chosen by their RenderType tag, and the
        // result becomes the projector's _ShadowTex.
        lightCamera.SetReplacementShader(shadowReplaceShader, "RenderType");
        projector.material.SetTexture("_ShadowTex", shadowTex);

        // The projector skips every layer except Default, so shadows land only on objects in the
        // Default layer.
        projector.ignoreLayers = ~(1 << UnityEngine.LayerMask.NameToLayer("Default"));

        if (Application.isEditor)
        {
            boundsCollider = new GameObject("Test use to show bounds").AddComponent<BoxCollider>();
        }
    }

    private void CheckEulerAngle()
    {
        bool found = false;
        GameObject scene = GameObject.Find("Scene");
        if (scene)
        {
            found = this.CheckEulerAngle(scene.transform, "light/Directional Light");
            if (!found)
            {
                found = this.CheckEulerAngle(scene.transform, "light/Directional light");
            }
            if (!found)
            {
                found = this.CheckEulerAngle(scene.transform, "light/zhuguang");
            }
        }

        if (!found)
        {
            // Used when there is no Scene object or none of the three light paths is found under
            // it.
            transform.localEulerAngles = new Vector3(127f, 90f, 0f);
        }
    }

    private bool CheckEulerAngle(Transform root, string name)
    {
        if (!root)
        {
            return false;
        }

        Transform light = root.Find(name);
        if (light)
        {
            transform.eulerAngles = light.eulerAngles;
            return true;
        }
        return false;
    }

    private void Start()
    {
        this.projector = GetComponent<UnityEngine.Projector>();
        InitProjector();
        CheckEulerAngle();
    }


    private void LateUpdate()
    {
        if (!isStart)
            return;

        if (isBounds)
        {
            // Walks backwards so RemoveAt does not skip entries; destroyed and inactive renderers
            // are dropped.
            for (int i = shadowCasterList.Count - 1; i >= 0; i--)
            {
                if (!shadowCasterList[i])
                {
                    shadowCasterList.RemoveAt(i);
                    continue;
                }
                if (!shadowCasterList[i].gameObject.activeInHierarchy)
                {
                    shadowCasterList.RemoveAt(i);
                }
            }

            if (shadowCasterList.Count <= 0)
            {
                // With no casters left it returns before the projector sync below, so the
                // projector keeps its previous settings.
                return;
            }

            Vector3 center = Vector3.zero;
            int valid = 0;
            for (int i = 0; i < shadowCasterList.Count; i++)
            {
                if (shadowCasterList[i])
                {
                    valid++;
                    center += shadowCasterList[i].bounds.center;
                }
            }
            if (valid <= 0)
            {
                return;
            }
            center = center / valid;
            Bounds bounds = new Bounds(center, Vector3.zero);
            for (int i = 0; i < shadowCasterList.Count; i++)
            {
                if (shadowCasterList[i])
                {
                    bounds.Encapsulate(shadowCasterList[i].bounds);
                }
            }
            // The box starts at the average centre and grows to hold every caster, then each
            // extent gains boundsOffset. Casters of size 1 at (0,0,0) and (4,0,0) give extents
            // (2.5,0.5,0.5), padded to (3.5,1.5,1.5).
            bounds.extents += Vector3.one * boundsOffset;

            ShadowUtils.SetLightCamera(bounds, lightCamera);
        }

        // Runs even when isBounds is false, keeping the projector matched to the camera's current
        // aspect, size and clip planes.
        projector.aspectRatio = lightCamera.aspect;
        projector.orthographicSize = lightCamera.orthographicSize;
        projector.nearClipPlane = lightCamera.nearClipPlane;
        projector.farClipPlane = lightCamera.farClipPlane;
    }
}
