/*
 * Fades materials in: Init swaps each to the transparent shader at alpha 0, Apply writes t
 * straight to _AlphaValue, and End puts back an alpha-tested shader at full alpha.
 */
using RalraTo.Tool;
using UnityEngine;

namespace RalraTo
{
    /// <summary>
    /// Puts the materials on the transparent shader and raises _AlphaValue from 0 to 1 over its
    /// time, then gives them the shader their ShaderType asks for.
    /// </summary>
    public class FadeInEffect : RenderEffet
    {
        private ShaderType _shaderType;

        public override void Init(Material[] meshMats, Material[] skinMats, ShaderType shaderType)
        {
            base.Init(meshMats, skinMats, shaderType);
            _shaderType = shaderType;
            _fDuration = 2.0f;
            foreach (Material mat in Materials())
            {
                mat.shader = ShaderTool.TransparenEx;
                // Starting at 0 keeps the model invisible until the first Apply.
                mat.SetFloat("_AlphaValue", 0.0f);
            }
        }

        protected override void Apply(float t)
        {
            foreach (Material mat in Materials())
            {
                mat.SetFloat("_AlphaValue", t);
            }
        }

        public override void End()
        {
            // Maps the stored type to its final shader: SimpleRim gives SimpleRimAlphaTest,
            // DiffuseAlphaTest gives DiffuseAlphaCut, MainPlayer gives MainPlayerShader, and any
            // other type AlphaTest.
            Shader shader = _shaderType == ShaderType.SimpleRim ? ShaderTool.SimpleRimAlphaTest
                : _shaderType == ShaderType.DiffuseAlphaTest ? ShaderTool.DiffuseAlphaCut
                : _shaderType == ShaderType.MainPlayer ? ShaderTool.MainPlayerShader
                : ShaderTool.AlphaTest;
            foreach (Material mat in Materials())
            {
                mat.shader = shader;
                // Set here so full opacity does not depend on the last Apply's t.
                mat.SetFloat("_AlphaValue", 1.0f);
            }
            base.End();
        }

        public override eRenderEffectType Type()
        {
            return eRenderEffectType.FadeIn;
        }
    }
}
