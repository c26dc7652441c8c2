/*
 * Six part names; each value is its position, Move being 0.
 */
namespace RalraTo
{
    public enum PartName
    {
        Move,
        Skill,
        Animate,
        SkinRender,
        Ghost,
        Trigger,
    }
}
