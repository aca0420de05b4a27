/*
 * On Awake, fills each listed material's empty main texture from Resources. It picks the
 * high-resolution paths when the screen is HD or its longer side exceeds 960 pixels and the device
 * is not low on memory, and the low-resolution paths otherwise. Materials that have an _AlphaTex
 * property also get the matching alpha texture.
 */
using UnityEngine;

public class TextureQualityLoader : MonoBehaviour
{
    public TextureQualityLoader.MaterialData[] materialData;
    public bool isEnabled = true;
    public bool clearOnDestroy = true;

    [System.Serializable]
    public class MaterialData
    {
        public Material material;        
        public string pathHiResAndroid_alpha;
        public string pathHiResAndroid_no_alpha;
        public string pathLowResAndroid_alpha;
        public string pathLowResAndroid_no_alpha;
    }
    
    private void Awake()
    {
        if (!isEnabled)
            return;
        bool isTextureOverrid = false;
        // A 1280x720 screen has a longer side of 1280, which exceeds 960, so it gets high-res
        // unless IsLoMemory(512) reports low memory.
        if (ParkingGame.Util.IsScreenHD() || Mathf.Max(Screen.width, Screen.height) > 960)
            if (!ParkingGame.Util.IsLoMemory(512))
                isTextureOverrid = true;

            for (int i = 0; i < materialData.Length; i++)
            {
                // Materials that already have a main texture are left untouched.
                if (materialData[i] != null && materialData[i].material.mainTexture == null)
                {
                    if (isTextureOverrid)
                    {
                        materialData[i].material.mainTexture = Resources.Load(materialData[i].pathHiResAndroid_no_alpha, typeof(Texture2D)) as Texture2D;
                        // Resources.Load returns null for a missing path, which leaves that
                        // texture unset.
                        if (materialData[i].material.HasProperty("_AlphaTex"))
                            materialData[i].material.SetTexture("_AlphaTex", Resources.Load(materialData[i].pathHiResAndroid_alpha, typeof(Texture2D)) as Texture2D);
                    }
                    else
                    {
                        materialData[i].material.mainTexture = Resources.Load(materialData[i].pathLowResAndroid_no_alpha, typeof(Texture2D)) as Texture2D;
                        if (materialData[i].material.HasProperty("_AlphaTex"))
                            materialData[i].material.SetTexture("_AlphaTex", Resources.Load(materialData[i].pathLowResAndroid_alpha, typeof(Texture2D)) as Texture2D);
                    }
                }
            }
    }

}
