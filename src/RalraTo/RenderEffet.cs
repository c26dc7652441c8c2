using UnityEngine;

namespace RalraTo
{
    /// <summary>
    /// A timed change of an entity's materials. It runs from Start until its time is over, and is
    /// done only once End has run (an effect ends itself, or the next effect ends it). The plain
    /// effect is never started, so it changes nothing and never ends.
    /// </summary>
    public class RenderEffet
    {
        protected Material[] _meshMats;
        protected Material[] _skinMats;
        protected int _iMeshMatCount;
        protected int _iSkinMatCount;
        protected bool _bRunning;
        protected bool _bDone;
        protected float _fTime;
        protected float _fDuration;

        public virtual void Init(Material[] meshMats, Material[] skinMats, ShaderType shaderType)
        {
            _meshMats = meshMats;
            _iMeshMatCount = meshMats == null ? 0 : meshMats.Length;
            _skinMats = skinMats;
            _iSkinMatCount = skinMats == null ? 0 : skinMats.Length;
        }

        public virtual void Start()
        {
            _bRunning = true;
        }

        /// <summary>
        /// While running, the time goes on and Apply gets the share of the duration gone; the
        /// effect ends itself once the duration is over.
        /// </summary>
        public virtual void OnUpdate()
        {
            if (!_bRunning)
            {
                return;
            }
            _fTime += Time.deltaTime;
            if (_fTime >= _fDuration)
            {
                End();
                return;
            }
            Apply(_fTime / _fDuration);
        }

        protected virtual void Apply(float t)
        {
        }

        public virtual void End()
        {
            _bRunning = false;
            _bDone = true;
        }

        public virtual eRenderEffectStatus GetStatus()
        {
            return _bRunning ? eRenderEffectStatus.Running : eRenderEffectStatus.Done;
        }

        public bool IsDone()
        {
            return _bDone;
        }

        public virtual eRenderEffectType Type()
        {
            return eRenderEffectType.None;
        }

        /// <summary>
        /// The non-null materials, mesh ones first.
        /// </summary>
        protected System.Collections.Generic.List<Material> Materials()
        {
            var list = new System.Collections.Generic.List<Material>();
            for (int i = 0; i < _iMeshMatCount; i++)
            {
                if (_meshMats[i] != null)
                {
                    list.Add(_meshMats[i]);
                }
            }
            for (int i = 0; i < _iSkinMatCount; i++)
            {
                if (_skinMats[i] != null)
                {
                    list.Add(_skinMats[i]);
                }
            }
            return list;
        }
    }
}
