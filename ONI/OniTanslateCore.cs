using System.IO;
using TMPro;
using UnityEngine;

namespace ONI
{
    public static class OniTanslateCore
    {
        private static TMP_FontAsset font;

        public static TMP_FontAsset LoadFont()
        {
            // Every text calls this at each font load and mesh build, so the bundle is read once.
            if (null == font)
            {
                var bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "font"));
                font = bundle.LoadAllAssets<TMP_FontAsset>()[0];
            }
            return font;
        }
    }
}
