// Stand-in for the game's Assembly-CSharp-firstpass.dll and the Unity engine under it: only what
// the tool and ONI.dll use. A bundle file here holds the name of its one asset, nothing more.
using System;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class AssetBundle : Object
    {
        private string assetName;

        public static AssetBundle LoadFromFile(string path)
        {
            return new AssetBundle { assetName = File.ReadAllText(path).Trim() };
        }

        public T[] LoadAllAssets<T>() where T : Object, new()
        {
            return new[] { new T { name = assetName } };
        }
    }

    public static class Application
    {
        // StreamingAssets lies beside the Managed folder that holds this assembly.
        public static string streamingAssetsPath
        {
            get
            {
                var managed = Path.GetDirectoryName(typeof(Application).Assembly.Location);
                return Path.Combine(Path.GetDirectoryName(managed), "StreamingAssets");
            }
        }
    }
}

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object
    {
    }

    public class TMP_Text
    {
        protected TMP_FontAsset m_fontAsset = new TMP_FontAsset { name = "GameFont" };

        // The game's base methods: short enough that the tool leaves them alone.
        protected virtual void LoadFontAsset() { }
        protected virtual void SetArraySizes() { }
        protected virtual void GenerateTextMesh() { }
    }

    public class TextMeshProUGUI : TMP_Text
    {
        protected override void LoadFontAsset() { Console.WriteLine("LoadFontAsset " + m_fontAsset.name); }
        protected override void SetArraySizes() { Console.WriteLine("SetArraySizes " + m_fontAsset.name); }
        protected override void GenerateTextMesh() { Console.WriteLine("GenerateTextMesh " + m_fontAsset.name); }

        // Draws one text as the game does.
        static void Main()
        {
            var text = new TextMeshProUGUI();
            text.LoadFontAsset();
            text.SetArraySizes();
            text.GenerateTextMesh();
        }
    }
}
