/*
 * Caches Unity shaders and one physic material behind static lazy properties, and sorts shaders by
 * name. Each property calls Shader.Find, or Resources.Load for the physic material, only while its
 * static field is null. It stores the result and logs an error when the lookup fails, so a missing
 * asset is searched for, and logged, again on every later read. Most properties take their path
 * from the string constants, while some pass an inline path. Two helpers classify shaders as
 * particle or mount effects from exact names and from substrings of the shader name.
 */
using UnityEngine;

namespace RalraTo.Tool
{
public class ShaderTool : MonoBehaviour
{
    /// <summary>
    /// Shader paths as written in the shaders' own declarations, which is the form Shader.Find
    /// expects.
    /// </summary>
    public const string m_strTerrainFourSplatShaderName = "ShaderLevel/Terrain/TerrainFourSplatEx";

    public const string m_strTerrainSixSplatShaderName = "ShaderLevel/Terrain/TerrainSixSplatEx";
	public const string m_strSimpleRimShader = "ShaderLevel/SL_Charactor/SimpleRim";
    public const string m_strAlphaCutShaderName = "ShaderLevel/SL_Charactor/AlphaTest";
    public const string m_strUnlit = "Unlit/Texture";
    public const string m_strUIModel = "ShaderLevel/UI/UIModel";
    public const string m_strMainPlayerShaderName = "ShaderLevel/MainPlayerMainLight";
    public const string m_strMainPlayerEffectMount = "ShaderLevel/MainPlayerSuperMount";
    public const string m_strUIGreyShaderName = "ShaderLevel/UI/ETC1Alpha/UIGrey";
    public const string m_strUIGreyShaderDefaultName = "ShaderLevel/Default_GREY";
    public const string m_strAdditive = "Particles/Additive";
    public const string m_strAlphaBlended = "Particles/AlphaBlended";
    public const string m_strTransparentEx = "ShaderLevel/SL_04_TransparentEx";

    /// <summary>
    /// Static caches, one per property below; each stays null until its property is first read and
    /// the lookup succeeds.
    /// </summary>
    private static Shader m_shaderUIGrey;
    private static Shader m_shaderDefaultUIGrey;
 
	private static Shader m_shaderSimpleRimShader;
	
    private static Shader m_shaderAlpha;
    private static Shader _shaderTransparentEx;
    private static Shader m_shaderAlphaCut;
    private static Shader m_shaderDiffuseAlphaCut;
    private static Shader _mainPlayerShader;

    private static Shader _uiModelShader;

    private static Shader _mainPlayerEffectMount;
    private static Shader _mobileDiffuseColor;

    private static Shader _terrainSixSplatEx;

    private static Shader _terrainFourSplatEx;
    public static Shader UIGreyShader
    {
        get
        {
            // Unity overloads == so that a destroyed object also compares equal to null, so a
            // cached shader that was unloaded is looked up again on the next read.
            if (m_shaderUIGrey == null)
            {
                m_shaderUIGrey = Shader.Find(m_strUIGreyShaderName);
                // The bool conversion of a Unity object is false for null or destroyed objects;
                // after logging, the null result is still returned and callers receive it.
                if (!m_shaderUIGrey)
                {
                    Debug.LogError("No this shader :ShaderLevel/UI/ETC1Alpha/UIGrey, info talsalio!");
                }
            }
            return m_shaderUIGrey;
        }
    }

    public static Shader UIGreyDefaultShader
    {
        get
        {
            if (m_shaderDefaultUIGrey == null)
            {
                m_shaderDefaultUIGrey = Shader.Find(m_strUIGreyShaderDefaultName);
                if (!m_shaderDefaultUIGrey)
                {
                    Debug.LogError("No this shader :ShaderLevel/Default_GREY, info talsalio!");
                }
            }
            return m_shaderDefaultUIGrey;
        }
    }
    public static Shader SimpleRimAlphaTest
    {
        get
        {
            if (m_shaderSimpleRimShader == null)
            {
                m_shaderSimpleRimShader = Shader.Find (m_strSimpleRimShader);
                if (!m_shaderSimpleRimShader)
                {
                    Debug.LogError("No this shader :m_shaderSimpleRimShader, info talsalio!");
                }
            }
            return m_shaderSimpleRimShader;
        }
    }
    public static Shader Alpha
    {
        get
        {
            if (m_shaderAlpha == null)
            {
                // This property looks up the built-in Unlit/Transparent path directly instead of
                // through one of the constants.
                m_shaderAlpha = Shader.Find ("Unlit/Transparent");
                if (!m_shaderAlpha)
                {
                    Debug.LogError("No this shader :m_shaderAlpha, info talsalio!");
                }
            }
            return m_shaderAlpha; 
        }
    }

    /// <summary>
    /// FadeOutEffect.Init puts fading materials on this shader so that their `_AlphaValue` can be
    /// lowered.
    /// </summary>
    public static Shader TransparenEx
    {
        get
        {
            if (_shaderTransparentEx == null)
            {
                _shaderTransparentEx = Shader.Find(m_strTransparentEx);
                if (!_shaderTransparentEx)
                {
                    Debug.LogError("No this shader :m_shaderGlow, info talsalio!");
                }
            }
            return _shaderTransparentEx;
        }
    }

    /// <summary>
    /// FadeOutEffect.End moves materials onto this shader once a fade is over.
    /// </summary>
    public static Shader AlphaTest
    {
        get
        {
            if (m_shaderAlphaCut == null)
            {
                m_shaderAlphaCut = Shader.Find (m_strAlphaCutShaderName);
                if (!m_shaderAlphaCut)
                {
                    Debug.LogError("No this shader :m_shaderAlphaCut, info talsalio!");
                }
            }
            return m_shaderAlphaCut; 
        }
    }

    public static Shader DiffuseAlphaCut
    {
        get
        {
            if (m_shaderDiffuseAlphaCut == null)
            {
                // The path is written inline here, with no matching constant.
                m_shaderDiffuseAlphaCut = Shader.Find ("ShaderLevel/SL_Charactor/SL_8_DiffuseAlphaTest");
                if (!m_shaderDiffuseAlphaCut)
                {
                    Debug.LogError("No this shader :m_strDiffuseAlphaCutShaderName, info talsalio!");
                }
            }
            return m_shaderDiffuseAlphaCut;
        }
    }
    public static Shader MainPlayerShader
    {
        get
        {
            if (_mainPlayerShader == null)
            {
                _mainPlayerShader = Shader.Find (m_strMainPlayerShaderName);
                if (!_mainPlayerShader)
                {
                    Debug.LogError("No this shader :MainPlayerShader, info talsalio!");
                }
            }
            return _mainPlayerShader;
        }
    }

    public static Shader UIModelShader
    {
        get
        {
            if(_uiModelShader==null)
            {
                _uiModelShader = Shader.Find (m_strUIModel);
                if (!_uiModelShader)
                {
                    Debug.LogError("No this shader :UIModelShader, info talsalio!");
                }
            }
            return _uiModelShader;
        }
    }
    public static Shader MainPlayerEffectMount
    {
        get
        {
            if(_mainPlayerEffectMount==null)
            {
                _mainPlayerEffectMount = Shader.Find (m_strMainPlayerEffectMount);
                if (!_mainPlayerEffectMount)
                {
                    Debug.LogError("No this shader :UIModelShader, info talsalio!");
                }
            }
            return _mainPlayerEffectMount;
        }
    }

    public static Shader MobileDiffuseColor
    {
        get
        {
            if(_mobileDiffuseColor==null)
            {
                _mobileDiffuseColor = Shader.Find ("ShaderLevel/Moblie/DiffuseColor");
                if (!_mobileDiffuseColor)
                {
                    Debug.LogError("No this shader :UIModelShader, info talsalio!");
                }
            }
            return _mobileDiffuseColor;
        }
    }

    public static Shader TerrainSixSplatEx
    {
        get
        {
            if(_terrainSixSplatEx ==null)
            {
                _terrainSixSplatEx = Shader.Find (m_strTerrainSixSplatShaderName);
                if(!_terrainSixSplatEx)
                {
                    Debug.LogError("No this shader info talsalio :ShaderLevel/Terrain/TerrainSixSplatEx");
                }
            }
            return _terrainSixSplatEx;
        }
    }

    public static Shader TerrainFourSplatEx
    {
        get
        {
            if(_terrainFourSplatEx ==null)
            {
                _terrainFourSplatEx = Shader.Find (m_strTerrainFourSplatShaderName);
                if(!_terrainFourSplatEx)
                {
                    Debug.LogError("No this shader info talsalio :ShaderLevel/Terrain/TerrainFourSplatEx");
                }
            }
            return _terrainFourSplatEx;
        }
    }    

    /// <summary>
    /// Nested holder using the same lazy pattern for a physic material loaded by name from a
    /// Resources folder; Resources.Load returns null when no asset of that name exists, and the as
    /// cast gives null when the asset is not a PhysicMaterial.
    /// </summary>
    public class PhyMatTool
    {
        private static PhysicMaterial _matMaxPhyMat;
        public static PhysicMaterial MaxPhysicMat
        {
            get
            {
                if (_matMaxPhyMat == null)
                {
                    _matMaxPhyMat = Resources.Load("MaxPhysicMat") as PhysicMaterial;
                    if (!_matMaxPhyMat)
                    {
                        Debug.LogError("No this mat :MaxPhyMat, info talsalio!");
                    }
                }
                return _matMaxPhyMat;
            }
        }
    }
	/// <summary>
	/// Returns false for the two exact names and for any name containing "Particle" or "Super",
	/// compared case-sensitively; for example "Particles/Additive" gives false and
	/// "ShaderLevel/SL_Charactor/AlphaTest" gives true. The shader's name is read directly, so the
	/// argument must not be null.
	/// </summary>
	public static bool IsNotParticleShader(Shader shader)
	{
		if(shader.name=="ShaderLevel/ETC1Alpha/AdditiveNoSoft"
		   ||shader.name=="ShaderLevel/ETC1Alpha/AlphaBlendedNoSoft"
		   ||shader.name.Contains("Particle")
		   ||shader.name.Contains("Super"))
		{
			return false;
		}
		return true;
	}
    /// <summary>
    /// Mount effect shaders are recognised only by "Super" in the name, as in
    /// "ShaderLevel/MainPlayerSuperMount"; every such shader is also one that IsNotParticleShader
    /// returns false for.
    /// </summary>
    public static bool IsMountEffectShader(Shader shader)
    {
        return shader.name.Contains("Super");
    }

	
}
}
