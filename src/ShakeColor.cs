/*
 * Flashes a UI Image toward a given color and back to a transparent copy of it a set number of
 * times. StartShake reuses or adds the component, configures it and starts from transparent.
 * Update then alternates fixed-length phases toward each color and stops on transparent.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShakeColor : MonoBehaviour
{
    public Image _damageImage;
    public bool damaged;
    public float _flashSpeed;
    public Color _startColor = Color.black;
    public Color _endColor = Color.black;
    public bool _canUpdate;

    public int _shakeTimes;
    public float _onceTime;
    public float _culTime;
    public int _startIndex;

    public static void StartShake(GameObject go, float speed, Color startColor, int shakeTimes)
    {
        ShakeColor component = go.GetComponent<ShakeColor>();
        if (component == null)
            component = go.AddComponent<ShakeColor>();
        component._damageImage = go.GetComponent<Image>();
        component._canUpdate = true;
        component._flashSpeed = speed;
        component._startColor = startColor;
        component._shakeTimes = shakeTimes;
        // Same RGB as the start color with alpha 0.
        component._endColor = new Color(startColor.r, startColor.g, startColor.b, 0);

        if (component._damageImage != null)
        {
            component._damageImage.color = component._endColor;
        }
        // Phase length in seconds: alpha 1 with speed 4 gives 0.5.
        component._onceTime = startColor.a * 2 / speed;
        component._startIndex = 0;
    }

    void Update()
    {
        if (!_canUpdate || _damageImage == null)
            return;

        _culTime += Time.deltaTime;

        if(_culTime >= _onceTime)
        {
            _startIndex++;
            _culTime = 0;
        }

        // Each flash is two phases, so 3 shakes run 6 phases before the image is left transparent.
        if (_startIndex >= _shakeTimes * 2)
        {
            _canUpdate = false;
            _damageImage.color = _endColor;
            return;
        } 

        // Lerp by speed × deltaTime closes a fraction of the remaining gap each frame, so a phase
        // may end before the color is fully reached.
        if(_startIndex % 2 == 0)
            _damageImage.color = Color.Lerp(_damageImage.color, _startColor, _flashSpeed * Time.deltaTime);
        else
            _damageImage.color = Color.Lerp(_damageImage.color, _endColor, _flashSpeed * Time.deltaTime);
    }
}
