/*
 * Tints materials toward HitColor and blends back: Init snapshots each material's colour, Start
 * paints pure red, Apply(t) lerps, and End restores the snapshot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalraTo
{
    /// <summary>
    /// The hit flash: the materials turn the hit colour and go back to their own colours over its
    /// time.
    /// </summary>
    public class BeginHitEffect : RenderEffet
    {
        public static readonly Color HitColor = Color.red;
        private List<Material> _mats;
        private List<Color> _colors = new List<Color>();

        public override void Init(Material[] meshMats, Material[] skinMats, ShaderType shaderType)
        {
            base.Init(meshMats, skinMats, shaderType);
            _fDuration = 0.2f;
            _mats = Materials();
            foreach (Material mat in _mats)
            {
                // _colors fills in _mats order, so index i in Apply pairs each material with its
                // own colour.
                _colors.Add(mat.color);
            }
        }

        public override void Start()
        {
            base.Start();
            Apply(0.0f);
        }

        public override void End()
        {
            // Skips the restore when Init never ran, since Apply would fail on a null list.
            if (_mats != null)
            {
                Apply(1.0f);
            }
            base.End();
        }

        protected override void Apply(float t)
        {
            for (int i = 0; i < _mats.Count; i++)
            {
                // t = 0 gives red and t = 1 the snapshot; a white material at t = 0.5 becomes (1,
                // 0.5, 0.5, 1).
                _mats[i].color = Color.Lerp(HitColor, _colors[i], t);
            }
        }

        public override eRenderEffectType Type()
        {
            return eRenderEffectType.BeginHit;
        }
    }
}
