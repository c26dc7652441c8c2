namespace RalraTo
{
    public class BeginHitEffect : RenderEffet
    {
    }
}
