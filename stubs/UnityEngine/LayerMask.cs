// Stand-in for Unity's UnityEngine.LayerMask: the project's layer table.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] layers = new string[32];

        static LayerMask()
        {
            layers[0] = "Default";
            layers[1] = "TransparentFX";
            layers[2] = "Ignore Raycast";
            layers[4] = "Water";
            layers[5] = "UI";
            layers[15] = "Vehicle";
            layers[16] = "SandCleaner";
            layers[17] = "GhostCar";
            layers[18] = "TrafficCar";
        }

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(layers, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}
