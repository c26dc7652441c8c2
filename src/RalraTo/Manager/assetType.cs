/*
 * Asset kinds; model is the only one listed.
 */
namespace RalraTo.Manager
{
    public enum assetType
    {
        model,
    }
}
