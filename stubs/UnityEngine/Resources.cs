// Stand-in for Unity's Resources: the built-in resources are blank placeholders of their names.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out Object o)) loaded[path] = o = new PhysicMaterial { name = path };
            return o;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
