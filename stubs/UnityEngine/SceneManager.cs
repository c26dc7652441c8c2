// Stand-in for Unity's SceneManagement. Scenes are not written: a scene is the prefab of that
// name in a loaded AssetBundle (a copy of its tree becomes the scene's root object) or, when no
// loaded bundle holds one, an empty scene. The load takes effect at the start of the next frame
// and destroys the root objects that DontDestroyOnLoad does not keep.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Action swap = null;
            swap = () =>
            {
                if (Time.frameCount < op.doneFrame) return;
                Player.OnFrame -= swap;
                foreach (GameObject go in Player.AllGameObjects())
                    if (go && go.transform.parent == null && !go.dontDestroy) go.DestroyNow();
                GameObject prefab = AssetBundle.GetAllLoadedAssetBundles().Select(ab => ab.LoadAsset<GameObject>(sceneName)).FirstOrDefault(g => g != null);
                if (prefab != null) Object.Instantiate(prefab).name = prefab.name;
                active = new Scene { name = sceneName };
            };
            Player.OnFrame += swap;
            return op;
        }
    }
}
