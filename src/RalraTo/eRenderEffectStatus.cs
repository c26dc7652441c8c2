/*
 * What RenderEffet.GetStatus returns: Running while running, otherwise Done.
 */
namespace RalraTo
{
    public enum eRenderEffectStatus
    {
        Running,
        Done,
    }
}
