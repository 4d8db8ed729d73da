// Stand-in for the Unity engine's TextAsset: a text file from Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }
}
