/*
 * Maps sprite names to sprites from two serialized arrays paired by index. GetSprite finds a
 * sprite by name once Init has run; before that, or for an unknown name, it returns null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UGUIAtlas : MonoBehaviour
{
    public Material uiMaterial = null;
    [SerializeField]
    string[] _spritenames = null;
    [SerializeField]
    Sprite[] _sprites = null;

    Dictionary<string, Sprite> dicSprites = new Dictionary<string, Sprite>();

    private bool _init = false;
    public void Init()
    {
        if (!_init)
        {
            int count = _spritenames.Length;
            for (int i = 0; i < count; i++)
            {
                // Names must be unique, as Dictionary.Add throws on a repeat, and _sprites needs
                // at least as many entries as _spritenames.
                dicSprites.Add(_spritenames[i], _sprites[i]);
            }
            _init = true;
        }
    }
    public Sprite GetSprite(string spriteName)
    {
        Sprite result = null;
        dicSprites.TryGetValue(spriteName, out result);
        return result;
    }
}
