/*
 * Loads the terrain prefab and the skybox texture for the terrain id in UserProfile's game info,
 * then sets linear fog whose colour depends on that same id. Start runs InitTerrain first and
 * SceneRenderSetting second, and both read the id from the same place. The skybox material's
 * texture is swapped at runtime and cleared again when this component is destroyed.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    private GameObject terrain = null;
    public string id;
    public Material skyBoxMaterial;

    // Use this for initialization
    void Start()
    {
        InitTerrain();
        SceneRenderSetting(true, UserProfile.inst.gameInfo.terrainId);
    }

    private void InitTerrain()
    {
        // Work is done only when the id has changed. For example, id "3" destroys any earlier
        // terrain instance and then instantiates the Resources prefab at
        // Prefabs/TerrainPrefabs/Terrain3.
        if (id != UserProfile.inst.gameInfo.terrainId)
        {
            id = UserProfile.inst.gameInfo.terrainId;

            if (terrain)
            {
                Destroy(terrain);
            }

            terrain = (GameObject)Instantiate(Resources.Load("Prefabs/TerrainPrefabs/Terrain" + id, typeof(GameObject)));

            //Skybox Material
            if (!(skyBoxMaterial.mainTexture && skyBoxMaterial.mainTexture.name == "sky" + id))
            {
                // This load is skipped when the material already holds a texture named "sky"
                // followed by the id.
                skyBoxMaterial.mainTexture = Resources.Load("Textures/Skyboxs/sky" + id, typeof(Texture)) as Texture;
            }
        }
    }

    /// <summary>
    /// With fog off, only the on/off toggle changes. With fog on, fog is linear from 8000 to 14500
    /// units. An id other than "1" to "6" keeps whatever fog colour was set before. Each colour
    /// channel is a 0–255 value divided by 255, so 167 becomes about 0.655.
    /// </summary>
    public void SceneRenderSetting(bool fogEnable, string data)
    {
        RenderSettings.fog = fogEnable;

        if (fogEnable)
        {
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogStartDistance = 8000.0f;
            RenderSettings.fogEndDistance = 14500.0f;
            switch (data)
            {
                case "1":
                    // bai
                    RenderSettings.fogColor = new Color(167.0f / 255, 181.0f / 255, 185.0f / 255, 1.0f);
                    // Id "1" also makes the fog start nearer, at 6000 instead of 8000.
                    RenderSettings.fogStartDistance = 6000.0f;
                    break;

                case "2":
                    // hui
                    RenderSettings.fogColor = new Color(115.0f / 255, 136.0f / 255, 146.0f / 255, 1.0f);
                    break;

                case "3":
                    // lan
                    RenderSettings.fogColor = new Color(99.0f / 255, 125.0f / 255, 149.0f / 255, 1.0f);
                    break;
                case "4":
                    // lanbai 深灰（后台有问题，用另外一个颜色 其实就是深灰色）
                    RenderSettings.fogColor = new Color(114.0f / 255, 122.0f / 255, 133.0f / 255, 1.0f);
                    break;
                case "5":
                    // huangbian 棕（后台有问题，用另外一个颜色 其实就是棕色） 
                    RenderSettings.fogColor = new Color(128.0f / 255, 105.0f / 255, 85.0f / 255, 1.0f);
                    break;
                case "6":
                    // qian 浅青灰色
                    RenderSettings.fogColor = new Color(118.0f / 255, 145.0f / 255, 174.0f / 255, 1.0f);   
                    break;
            }
        }
    }

    void OnDestroy()
    {
        // The texture assigned by InitTerrain is cleared here. Because of that, the next
        // InitTerrain finds no matching texture and loads it again.
        skyBoxMaterial.mainTexture = null;
    }
}
