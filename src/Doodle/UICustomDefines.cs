using System.Collections.Generic;

namespace Doodle
{
    public class UICustomDefines
    {
        // Resources folder of the window prefabs, joined directly to each entry below.
        public const string UIPrefabPath = "UIPrefab/";

        // Window id to prefab name; the game adds its windows here.
        public static Dictionary<int, string> windowPrefabPath = new Dictionary<int, string>();
    }
}
