using UnityEngine;

namespace RalraTo
{
    /// <summary>
    /// A timed change of an entity's materials. The plain effect does nothing and is done at once.
    /// </summary>
    public class RenderEffet
    {
        protected Material[] _meshMats;
        protected Material[] _skinMats;
        protected int _iMeshMatCount;
        protected int _iSkinMatCount;
        protected bool _bRunning;

        public virtual void Init(Material[] meshMats, Material[] skinMats, ShaderType shaderType)
        {
        }

        public virtual void Start()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void End()
        {
            _bRunning = false;
        }

        public virtual eRenderEffectStatus GetStatus()
        {
            return eRenderEffectStatus.Done;
        }

        public bool IsDone()
        {
            return GetStatus() == eRenderEffectStatus.Done;
        }

        public virtual eRenderEffectType Type()
        {
            return eRenderEffectType.None;
        }
    }
}
