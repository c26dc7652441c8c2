/// <summary>
/// Localised texts by key: the CSLanguage constant of that name, or the key itself when there is
/// none.
/// </summary>
public class LanguageMgr
{
    public static string Get(string key)
    {
        System.Reflection.FieldInfo text = typeof(CSLanguage).GetField(key);
        return text != null ? (string)text.GetValue(null) : key;
    }
}
