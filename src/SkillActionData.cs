/// <summary>
/// One action of a skill, with its string parameters.
/// </summary>
public class SkillActionData
{
    public string m_strData;
    public string m_strData1;
    public string m_strData2;
}
