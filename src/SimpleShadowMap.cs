/*
 * Renders a simple shadow map. An orthographic camera placed under baseParent draws the Player and
 * Obstacle layers with a replacement shader into a 1024x1024 texture, which is published to
 * shaders as a global texture along with a world-to-shadow matrix and an intensity. Setup happens
 * lazily and in order inside LateUpdate: the caster material is loaded once, the camera is created
 * once a main camera exists, then its texture is made, and only then does it render each frame.
 * OnDestroy turns the receive keyword off again and frees the camera object, the texture and the
 * material copy.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SimpleShadowMap : MonoBehaviour
{
    public Camera _lightCamera;
    string shadowCasterMatPath = "Materials/testshadow";
    public Vector3 lightLocalPosition2Player = new Vector3(1, 5, 2);
    Vector3 lightLocalPosition2MainCamera = Vector3.zero;
    public float orthographicSize = 8;
    public float nearClipPlane = 0.3f;
    public float farClipPlane = 20;
    public float intensity = 0.3f;

    /// <summary>
    /// Set right after the first LoadMaterial call, so the Resources load and Instantiate run a
    /// single time.
    /// </summary>
    bool matsLoaded = false;
    Material shadowCasterMat;
    RenderTexture rt;
    public Transform playertrans, baseParent;

    void OnDestroy()
    {
        // The keyword is cleared so receiving shaders stop taking the shadow path once the texture
        // owner is gone.
        Shader.DisableKeyword("_ReceiveShadow");
        if (_lightCamera)
        {
            Destroy(_lightCamera.gameObject);
        }
        _lightCamera = null;
        if (rt)
        {
            // The texture and the instantiated material copy belong to this component alone, so
            // they are destroyed with it.
            DestroyImmediate(rt);
        }
        if (shadowCasterMat)
        {
            DestroyImmediate(shadowCasterMat);
        }
    }

    void Awake()
    {
        Shader.DisableKeyword("_ReceiveShadow");
        // Intensity reaches shaders only here, so changing the field after Awake has no effect on
        // them.
        Shader.SetGlobalFloat("_ShadowIntensity", intensity);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The camera is disabled so it draws only when LateUpdate calls RenderWithShader. LateUpdate
    /// also replaces the size and clip planes set here with the orthographicSize, nearClipPlane and
    /// farClipPlane fields every frame.
    /// </summary>
    public Camera CreateLightCamera()
    {
        GameObject go = new GameObject("Shadow Camera");
        Camera cam = go.AddComponent<Camera>();

        // Shift binds tighter than OR, so this unions two layer bits; for example, layers 8 and 9
        // give 256 | 512 = 768.
        cam.cullingMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Obstacle");
        // Texels that no caster covers keep the clear value of 1.
        cam.backgroundColor = Color.white;
        cam.clearFlags = CameraClearFlags.Color;
        cam.orthographic = true;
        cam.orthographicSize = 6;
        cam.nearClipPlane = 0.3f;
        cam.farClipPlane = 30;
        cam.useOcclusionCulling = false;
        cam.allowHDR = false;
        cam.allowMSAA = false;
        cam.enabled = false;
        // Shadow receiving is switched on as soon as the camera exists, one step before its
        // texture is created.
        Shader.EnableKeyword("_ReceiveShadow");

        return cam;
    }

    RenderTexture CreateTextureFor(Camera cam)
    {
        // The single-channel R8 format is preferred, with a fallback to the default format where
        // the device cannot render R8.
        RenderTextureFormat tFormat = RenderTextureFormat.R8;
        if (!SystemInfo.SupportsRenderTextureFormat(tFormat))
            tFormat = RenderTextureFormat.Default;
        rt = new RenderTexture(1024, 1024, 0, tFormat);
        rt.hideFlags = HideFlags.DontSave;
        // The texture is bound globally once, at creation, and later frames keep using that
        // binding.
        Shader.SetGlobalTexture("_ShadowTexture", rt);
        return rt;
    }

    public void LateUpdate()
    {
        if (!matsLoaded)
        {
            LoadMaterial();
            matsLoaded = true;
        }

        if (shadowCasterMat == null)
            return;

        if (_lightCamera == null && Camera.main != null)
        {
            _lightCamera = CreateLightCamera();
            // Identity local position and rotation make the camera take baseParent's pose and
            // follow it as it moves.
            _lightCamera.transform.parent = baseParent;
            _lightCamera.transform.localPosition = new Vector3(0, 0, 0);
            _lightCamera.transform.localRotation = new Quaternion(0, 0, 0, 1);
        }

        if (_lightCamera == null)
        {
            return;
        }

        // The texture is created only on the first frame after the camera exists and is reused
        // afterwards.
        if (_lightCamera.targetTexture == null)
        {
            _lightCamera.targetTexture = CreateTextureFor(_lightCamera);
        }

        // These are copied every frame, so inspector edits take effect while the game runs.
        _lightCamera.orthographicSize = orthographicSize;
        _lightCamera.nearClipPlane = nearClipPlane;
        _lightCamera.farClipPlane = farClipPlane;

        var mainCamera = Camera.main;
        if (!mainCamera)
        {
            return;
        }
        if (mainCamera != Camera.main)
        {
            _lightCamera.transform.parent = mainCamera.transform;
            _lightCamera.transform.localPosition = lightLocalPosition2MainCamera;
        }

        // An empty replacement tag makes every object in the culling mask draw with the caster
        // shader.
        _lightCamera.RenderWithShader(shadowCasterMat.shader, "");

        // 标准shader最后会除w，也就是_WorldToShadow矩阵内部的参数并不会转到0-1范围内，需要除w后乘0.5再加0.5
        // 我这里做个转换，最后不用除w了
        var projM = GL.GetGPUProjectionMatrix(_lightCamera.projectionMatrix, false);
        // The matrices apply right to left: a world point goes through worldToCameraMatrix first,
        // then through the GPU-adjusted projection.
        Shader.SetGlobalMatrix("_WorldToShadow", projM * _lightCamera.worldToCameraMatrix);

        //             标准             转换后
        //  _ShadowMapTexture             _ShadowTexture 
        //   _WorldToShadow            _WorldToShadow 
        //    _ShadowBias               _ShadowBias 
        //   _LightShadowData          _ShadowIntensity 
        //_ShadowOffsets0 _ShadowOffsets1  不用传了
    }

    void LoadMaterial()
    {
        // A copy is instantiated so that destroying it in OnDestroy leaves the Resources asset
        // untouched.
        shadowCasterMat = Instantiate(Resources.Load<Material>(shadowCasterMatPath));
    }
}
