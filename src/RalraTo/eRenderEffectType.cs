/*
 * Kinds reported by RenderEffet.Type; the plain effect reports None.
 */
namespace RalraTo
{
    public enum eRenderEffectType
    {
        None,
        FadeOut,
        FadeIn,
        BeginHit,
    }
}
