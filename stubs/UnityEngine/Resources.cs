// Stand-in for the Unity engine's Resources: loads a data table or a plain text layout from the output's Resources folder.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only .txt files are read; Unity also loads .json and .bytes as text assets.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file))
                return null;
            string text = File.ReadAllText(file);
            if (typeof(T) == typeof(TextAsset))
                return new TextAsset(text) as T;
            // Each call builds a new layout; Unity returns the same asset on repeated loads.
            return LoadLayout(Path.GetFileName(path), text) as T;
        }

        // A layout has one line per node: its path from the root ("." for the root), then its
        // components by type name, "off" when inactive, "pos=x,y" and member=value settings.
        static GameObject LoadLayout(string name, string text)
        {
            GameObject root = null;
            foreach (string line in text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int slash = tokens[0].LastIndexOf('/');
                GameObject go = new GameObject(tokens[0] == "." ? name : tokens[0].Substring(slash + 1));
                go.mPrefab = true;
                Engine.sObjects.Remove(go);
                if (root == null)
                    root = go;
                else
                    go.transform.parent = slash < 0 ? root.transform : root.transform.Find(tokens[0].Substring(0, slash));
                for (int i = 1; i < tokens.Length; i++)
                {
                    string[] kv = tokens[i].Split('=');
                    if (tokens[i] == "off")
                        go.SetActive(false);
                    else if (kv[0] == "pos")
                        go.transform.localPosition = new Vector3(Num(kv[1].Split(',')[0]), Num(kv[1].Split(',')[1]), 0f);
                    else if (kv.Length == 2)
                        Set(go, kv[0], kv[1]);
                    else
                        go.AddComponent((Component)Activator.CreateInstance(Type.GetType(tokens[i], true)));
                }
            }
            return root;
        }

        static void Set(GameObject go, string member, string value)
        {
            foreach (Component c in go.components)
            {
                FieldInfo f = c.GetType().GetField(member);
                if (f != null)
                    f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
            }
        }

        static float Num(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
