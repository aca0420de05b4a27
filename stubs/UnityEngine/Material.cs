// Stand-in for Unity's UnityEngine.Material: a dictionary of shader properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        internal Renderer owner;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Color color
        {
            get { object c; return properties.TryGetValue("_Color", out c) ? (Color)c : Color.white; }
            set { properties["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string name)
        {
            return properties.ContainsKey(name);
        }

        public void SetTexture(string name, Texture value)
        {
            properties[name] = value;
        }

        public Texture GetTexture(string name)
        {
            object t;
            return properties.TryGetValue(name, out t) ? t as Texture : null;
        }
    }
}
