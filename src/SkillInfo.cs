using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// A skill built from a Lua table, kept in a cache by id.
/// </summary>
public class SkillInfo
{
    private static Dictionary<int, SkillInfo> m_dicSkillInfo = new Dictionary<int, SkillInfo>();

    public int _id;
    public int _iSkillCommandIndex;
    public int _iSkillCommandSeperateIndex;
    public int _iNextSkillID;
    public string _strSkillname;
    public string _strAnimationName;
    public SkillActionData[] _actionSkillData;

    public SkillInfo(LuaTable table)
    {
    }

    public static SkillInfo GetSkillInfoCache(int id)
    {
        SkillInfo info;
        m_dicSkillInfo.TryGetValue(id, out info);
        return info;
    }
}
