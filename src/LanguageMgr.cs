/// <summary>
/// Localised texts by key.
/// </summary>
public class LanguageMgr
{
    public static string Get(string key)
    {
        return key;
    }
}
