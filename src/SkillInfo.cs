using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// A skill built from a Lua table with the same field names, kept in a cache by its id.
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
        _id = ToInt(table["_id"]);
        _iSkillCommandIndex = ToInt(table["_iSkillCommandIndex"]);
        _iSkillCommandSeperateIndex = ToInt(table["_iSkillCommandSeperateIndex"]);
        _iNextSkillID = ToInt(table["_iNextSkillID"]);
        _strSkillname = table["_strSkillname"] as string;
        _strAnimationName = table["_strAnimationName"] as string;
        m_dicSkillInfo[_id] = this;
    }

    private static int ToInt(object value)
    {
        return value == null ? 0 : (int)System.Convert.ToDouble(value);
    }

    /// <summary>
    /// The last skill built with this id, or null.
    /// </summary>
    public static SkillInfo GetSkillInfoCache(int id)
    {
        SkillInfo info;
        m_dicSkillInfo.TryGetValue(id, out info);
        return info;
    }
}
