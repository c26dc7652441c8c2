namespace RalraTo
{
    public class FadeInEffect : RenderEffet
    {
    }
}
