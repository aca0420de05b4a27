// Stand-in for Unity's UnityEngine.Renderer: enabled flag, bounds of a unit cube mesh, materials (material makes a per-renderer copy, as Unity).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        public Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
                return b;
            }
        }

        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                {
                    Material copy = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    copy.name = (sharedMaterial == null ? "Default-Material" : sharedMaterial.name) + " (Instance)";
                    copy.owner = this;
                    sharedMaterial = copy;
                }
                return sharedMaterial;
            }
        }
    }
}
