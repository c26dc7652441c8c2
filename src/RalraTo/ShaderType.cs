/*
 * Four shader kinds, passed with the materials to RenderEffet.Init.
 */
namespace RalraTo
{
    public enum ShaderType
    {
        AlphaTest,
        DiffuseAlphaTest,
        SimpleRim,
        MainPlayer,
    }
}
