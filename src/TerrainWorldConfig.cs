/*
 * Swaps a scene's render environment (fog, ambient light, skybox) in and out, and transfers
 * image-effect settings onto the free-look camera. CopySceneConfig captures the current
 * RenderSettings into the public fields. ChangeRender snapshots the live RenderSettings into the
 * pre fields, applies the stored values and hides the old sky object. ChangeRenderBack restores
 * the snapshot only while isChanged is set. CopyCameraSet records which effects exist on
 * copySrcCamera. ChangeCameraSet copies their settings onto FreeLookCam.Instance's camera, and
 * ChangeCameraSetBack disables them there.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// 世界读取配置（场景雾效）
/// </summary>
public class TerrainWorldConfig : MonoBehaviour
{
    #region Property
    // Fog
    public bool fog = true;
    public Color fogColor = new Color(0.6784314f, 0.7137255f, 0.7372549f, 1.0f);
    public UnityEngine.FogMode fogMode = UnityEngine.FogMode.Linear;
    public float fogDensity = 0.01f;
    public float fogStartDistance = 85.0f;
    public float fogEndDistance = 115.0f;

    // Light
    public Color ambientLight = new Color(0.1019608f, 0.1019608f, 0.1019608f, 1.0f);
    public float ambientDensity = 1.0f;

    // Sky
    public Material skyBoxMat;
    public string OldSkyName;

    /// <summary>
    /// Snapshot written by the true branch of ChangeFog and ChangeSky and read back by their false
    /// branch.
    /// </summary>
    private bool prefog;
    private UnityEngine.FogMode preFogMode;
    private Color preFogColor;
    private float preFogDensity;
    private float preStartDis;
    private float preEndDis;
    private Color preAmbientLight;
    private float preAmbientDensity;
    private Material preSkyBoxMat;

    /// <summary>
    /// Found by name on the first ChangeSky(true) and then kept, so later calls skip the lookup.
    /// </summary>
    private GameObject preSkyBox;
    /// <summary>
    /// Set by ChangeRender and cleared by ChangeRenderBack. The restore branches run only while it
    /// is true, so restoring without a prior change does nothing.
    /// </summary>
    public bool isChanged;

    // 镜头配置
    public bool UseBloomAndFlares = false;

    [SerializeField]
    private BloomAndFlares srcbloom;

    public bool UseSunShafts = false;

    [SerializeField]
    private SunShafts srcsunshafts;


    public bool UseGlobalfog = false;

    [SerializeField]
    private GlobalFog srcglobalFog;

    [SerializeField]
    private Transform copySrcCamera;
    #endregion


    /// <summary>
    /// 复制配置表
    /// </summary>
    [ContextMenu("CopySceneConfig")]
    public void CopySceneConfig()
    {
        fog = RenderSettings.fog;
        fogMode = RenderSettings.fogMode;
        fogColor = RenderSettings.fogColor;
        fogDensity = RenderSettings.fogDensity;
        fogStartDistance = RenderSettings.fogStartDistance;
        fogEndDistance = RenderSettings.fogEndDistance;
        skyBoxMat = RenderSettings.skybox;
        ambientLight = RenderSettings.ambientLight;
        ambientDensity = RenderSettings.ambientIntensity;
        // Stores the name of the object carrying SelfRotate, if one exists. ChangeSky later finds
        // that object by this name and hides it as the old sky.
        SelfRotate selfRot = (SelfRotate)FindObjectOfType(typeof(SelfRotate));
        if(selfRot != null)
        {
            OldSkyName = selfRot.gameObject.name;
        }
    }

    /// <summary>
    /// 改变渲染环境
    /// </summary>
    [ContextMenu("ChangeRender")]
    public void ChangeRender()
    {
        // Setting the flag before applying means a ChangeRenderBack afterwards will restore the
        // snapshot.
        isChanged = true;
        ChangeFog(true);
        ChangeSky(true);
    }

    /// <summary>
    /// 改回渲染环境
    /// </summary>
    [ContextMenu("ChangeRenderBack")]
    public void ChangeRenderBack()
    {
        ChangeFog(false);
        ChangeSky(false);
        // Cleared only after both restores, because their restore branches require isChanged to
        // still be true.
        isChanged = false;
    }

    /// <summary>
    /// 改变雾效
    /// </summary>
    /// <param name="_isChange"></param>
    public void ChangeFog(bool _isChange)
    {
        // Every true call retakes the snapshot from the live RenderSettings. After two true calls
        // in a row, the snapshot holds the already-applied values.
        if (_isChange)
        {
            prefog = RenderSettings.fog;
            preFogMode = RenderSettings.fogMode;
            preFogColor = RenderSettings.fogColor;
            preFogDensity = RenderSettings.fogDensity;
            preStartDis = RenderSettings.fogStartDistance;
            preEndDis = RenderSettings.fogEndDistance;

            RenderSettings.fog = fog;
            RenderSettings.fogMode = fogMode;
            RenderSettings.fogColor = fogColor;
            RenderSettings.fogDensity = fogDensity;
            RenderSettings.fogStartDistance = fogStartDistance;
            RenderSettings.fogEndDistance = fogEndDistance;
        }
        else if (!_isChange && isChanged)
        {
            RenderSettings.fog = prefog;
            RenderSettings.fogMode = preFogMode;
            RenderSettings.fogColor = preFogColor;
            RenderSettings.fogDensity = preFogDensity;
            RenderSettings.fogStartDistance = preStartDis;
            RenderSettings.fogEndDistance = preEndDis;
        }
    }

    /// <summary>
    /// 改变天空盒
    /// </summary>
    /// <param name="_isChange"></param>
    public void ChangeSky(bool _isChange)
    {
        if (_isChange)
        {
            // GameObject.Find only returns active objects, so the lookup happens before the sky is
            // deactivated below. The cached reference is what lets the restore branch reactivate
            // it.
            if (preSkyBox == null)
            {
                preSkyBox = GameObject.Find(OldSkyName);
            }
            preSkyBoxMat = RenderSettings.skybox;
            preAmbientLight = RenderSettings.ambientLight;
            preAmbientDensity = RenderSettings.ambientIntensity;
            // With skyBoxMat null the current skybox stays in place, yet preSkyBoxMat is still
            // captured and later written back.
            if (skyBoxMat != null)
            {
                RenderSettings.skybox = skyBoxMat;
            }

            RenderSettings.ambientLight = ambientLight;
            RenderSettings.ambientIntensity = ambientDensity;

            if (preSkyBox != null)
            {
                preSkyBox.SetActive(false);
            }
        }
        else if (!_isChange && isChanged)
        {
            if (preSkyBox != null)
            {
                preSkyBox.SetActive(true);
            }
            // Written back unconditionally, even when the apply step left the skybox untouched.
            RenderSettings.skybox = preSkyBoxMat;
            RenderSettings.ambientLight = preAmbientLight;
            RenderSettings.ambientIntensity = preAmbientDensity;
        }
    }

    [ContextMenu("CopyCameraSet")]
    private void CopyCameraSet()
    {
        

        //把affect渲染效果去掉
         UseBloomAndFlares = false;
         UseSunShafts = false;
         UseGlobalfog = false;
        


        // Returns with every flag false, so ChangeCameraSet then applies nothing.
        if (copySrcCamera == null)
        {
            Debug.LogError("copysrcamera is null");
            return;
        }
        // Each effect found on the source camera is stored and its flag raised; the three checks
        // are independent.
        BloomAndFlares srbloom = copySrcCamera.GetComponent<BloomAndFlares>();
        if (srbloom != null)
        {
            srcbloom = srbloom;
            UseBloomAndFlares = true;
        }

        SunShafts shunshaft = copySrcCamera.GetComponent<SunShafts>();
        if (shunshaft != null)
        {
            srcsunshafts = shunshaft;
            UseSunShafts = true;
        }

        GlobalFog globalfog = copySrcCamera.GetComponent<GlobalFog>();
        if (globalfog != null)
        {
            srcglobalFog = globalfog;
            UseGlobalfog = true;
        }
    }

    [ContextMenu("ChangeCameraSet")]
    public void ChangeCameraSet()
    {
        if (UseBloomAndFlares)
        {
            if (srcbloom != null)
            {
                // Reuses the camera's existing BloomAndFlares or adds one, so repeated calls never
                // stack duplicates. The listed fields are then copied and the component enabled.
                BloomAndFlares bloom = FreeLookCam.Instance.CameraTrans.GetComponent<BloomAndFlares>();
                if (bloom == null)
                {
                    bloom = FreeLookCam.Instance.CameraTrans.gameObject.AddComponent<BloomAndFlares>();
                }
                bloom.tweakMode = srcbloom.tweakMode;
                bloom.screenBlendMode = srcbloom.screenBlendMode;
                bloom.hdr = srcbloom.hdr;
                bloom.bloomIntensity = srcbloom.bloomIntensity;
                bloom.bloomThreshold = srcbloom.bloomThreshold;
                bloom.bloomBlurIterations = srcbloom.bloomBlurIterations;
                bloom.sepBlurSpread = srcbloom.sepBlurSpread;

                bloom.enabled = true;
            }
        }


        if (UseSunShafts)
        {
            if (srcsunshafts != null)
            {
                // Same reuse-or-add pattern for SunShafts; only the fields listed below are
                // copied.
                SunShafts sunShafts = FreeLookCam.Instance.CameraTrans.GetComponent<SunShafts>();
                if (sunShafts == null)
                {
                    sunShafts = FreeLookCam.Instance.CameraTrans.gameObject.AddComponent<SunShafts>();
                }

                sunShafts.resolution = srcsunshafts.resolution;
    
                sunShafts.screenBlendMode = srcsunshafts.screenBlendMode;
                sunShafts.sunThreshold = srcsunshafts.sunThreshold;
                sunShafts.sunColor = srcsunshafts.sunColor;
                sunShafts.sunShaftBlurRadius = srcsunshafts.sunShaftBlurRadius;
                sunShafts.radialBlurIterations = srcsunshafts.radialBlurIterations;
                sunShafts.sunShaftIntensity = srcsunshafts.sunShaftIntensity;
                sunShafts.maxRadius = srcsunshafts.maxRadius;
           
           
                // Transform is a reference type, so both components point at the same sun object
                // rather than a copy.
                sunShafts.sunTransform = srcsunshafts.sunTransform;
                sunShafts.enabled = true;
            }
         
        }

        if (UseGlobalfog)
        {
            if (srcglobalFog != null)
            {
                // Same reuse-or-add pattern for GlobalFog; the shader reference is shared, not
                // duplicated.
                GlobalFog gglobalFog = FreeLookCam.Instance.CameraTrans.GetComponent<GlobalFog>();
                if (gglobalFog == null)
                {
                    gglobalFog = FreeLookCam.Instance.CameraTrans.gameObject.AddComponent<GlobalFog>();
                }
              
                gglobalFog.distanceFog = srcglobalFog.distanceFog;
                gglobalFog.useRadialDistance = srcglobalFog.useRadialDistance;
                gglobalFog.heightFog = srcglobalFog.heightFog;
                gglobalFog.height = srcglobalFog.height;
                gglobalFog.heightDensity = srcglobalFog.heightDensity;
                gglobalFog.startDistance = srcglobalFog.startDistance;
                gglobalFog.fogShader = srcglobalFog.fogShader;
                gglobalFog.enabled = true;
            }
        }
    }


    [ContextMenu("ChangeCameraSetBack")]
    public void ChangeCameraSetBack()
    {

        // Components are only disabled and stay on the camera, so a later ChangeCameraSet finds
        // and re-enables them instead of adding new ones.
        if (FreeLookCam.Instance != null)
        { 

            BloomAndFlares bloom = FreeLookCam.Instance.CameraTrans.GetComponent<BloomAndFlares>();
            if (bloom != null)
            {
                bloom.enabled = false;
            }

            SunShafts sunShafts = FreeLookCam.Instance.CameraTrans.GetComponent<SunShafts>();
            if (sunShafts != null)
            {
                sunShafts.enabled = false;
            }
            
            GlobalFog gglobalFog = FreeLookCam.Instance.CameraTrans.GetComponent<GlobalFog>();
            if (gglobalFog != null)
            {
                gglobalFog.enabled = false;
            }
        }
    }
}
