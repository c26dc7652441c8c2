/*
 * On Start, loads a named sprite from an asset bundle through ResourceManager and assigns it to
 * this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;
using RalraTo;
using RalraTo.Manager;

public class testChangeSprite : MonoBehaviour {

	void Start () {

		Image tempImg = GetComponent<Image> ();
		changeSpriteByName ("button_blue2_normal", "ui/common/common_asset.ab", tempImg);

	}

	void changeSpriteByName(string name, string bundleName, Image source)
	{
		ResourceManager resMgr = AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource);

		AssetBundle tempBundle = resMgr.LoadBundleAsset (bundleName);

		// Throws if either the bundle or the Image is null.
		source.sprite = tempBundle.LoadAsset<Sprite> (name);
	}
}
