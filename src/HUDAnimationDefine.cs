/// <summary>
/// The kinds of HUD number; each value indexes HUDRoot.animationDefineList.
/// </summary>
public class HUDAnimationDefine
{
    public enum HUDType
    {
        HardInjury,
        HPGun,
    }
}
