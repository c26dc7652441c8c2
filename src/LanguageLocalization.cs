/*
 * On Awake, sets the sibling Text to LanguageMgr.Get(strLanKey); an empty key leaves the authored
 * text, and a missing Text only logs an error.
 */
using UnityEngine;

public class LanguageLocalization : MonoBehaviour
{

    public string strLanKey;
    private UnityEngine.UI.Text _text;

	// Use this for initialization
	void Awake ()
	{
        _text = GetComponent<UnityEngine.UI.Text>();
        if (!string.IsNullOrEmpty(strLanKey) && null != _text)
        {
            _text.text = LanguageMgr.Get(strLanKey);
        }

        if (null == _text)
        {
            Debug.LogError("No find the LanguageLocalization" + " in " + gameObject.name);
        }
    }
}
