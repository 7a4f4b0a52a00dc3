/*
 * Builds one arena from a resource prefab chosen by index and sets up its look. Renderers are
 * hidden on a dedicated server and moved to layer 17 otherwise. The same index picks the skybox,
 * the single lightmap, and the fog and ambient values. The quality steps then run in order.
 * initQualityForPlatform turns fog off and shows the spectators. On a dedicated server,
 * initQualityForServer also disables depth of field and shadows and hides the spectators again.
 * Both steps read SceneObject, so they work only after LoadScene has created it.
 */
using UnityEngine;

public class SOLMEZA_SceneLoad : MonoBehaviour
{
    public Material[] SkyboxMaterials;

    public Texture2D[] LightmapMaterials;

    private GameObject SceneObject;

    public void LoadScene(int index)
    {
        // An empty lightmap list makes the call do nothing, not even create the scene.
        if (this.LightmapMaterials.Length == 0) { return; }

        // For example, index 2 loads Archive/Scene/Scene2.
        SceneObject = SOLMEZA_GlobalProcess.CreatSceneObject("Archive/Scene/Scene" + index.ToString(), Vector3.zero, Quaternion.identity);

        SceneObject.name = "SOLMEZA_GameScene";

        Renderer[] renders = SceneObject.GetComponentsInChildren<Renderer>();

        if (Game_CommonDefine.g_DedicatedServer)
        {
            foreach (Renderer render in renders) { render.enabled = false; }
        }
        else
        {
            foreach (Renderer render in renders) { render.gameObject.layer = 17; }
        }

        // The index must lie within both arrays; the skybox step is skipped only when its array is
        // empty.
        if (this.SkyboxMaterials.Length != 0) { RenderSettings.skybox = this.SkyboxMaterials[index]; }

        LightmapSettings.lightmapsMode = LightmapsMode.Single;

        // Only slot 0 is replaced, so at least one lightmap entry must already exist.
        LightmapData[] datas = LightmapSettings.lightmaps;

        datas[0].lightmapFar = this.LightmapMaterials[index];

        LightmapSettings.lightmaps = datas;

        // Indexes above 3 keep whatever fog and ambient settings were already set.
        if (index == 0)
        {
            // Color256 maps 0-255 onto 0-1; for example, 60 becomes 60/255, about 0.235.
            RenderSettings.fogColor = this.Color256(60, 61, 64, 255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.01f;
            RenderSettings.fogStartDistance = 0f;
            RenderSettings.fogEndDistance = 50f;
            RenderSettings.ambientLight = this.Color256(108, 95, 120, 255);
        }
        else if (index == 1)
        {
            RenderSettings.fogColor = this.Color256(78, 91, 69, 255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.01f;
            RenderSettings.fogStartDistance = 0f;
            RenderSettings.fogEndDistance = 25f;
            RenderSettings.ambientLight = this.Color256(101, 69, 99, 255);
        }
        else if (index == 2)
        {
            RenderSettings.fogColor = this.Color256(5, 2, 36, 255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.02f;
            RenderSettings.fogStartDistance = 15f;
            RenderSettings.fogEndDistance = 100f;
            RenderSettings.ambientLight = this.Color256(101, 103, 145, 255);
        }
        else if (index == 3)
        {
            RenderSettings.fogColor = this.Color256(200, 103, 103, 255);
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogDensity = 0.01f;
            RenderSettings.fogStartDistance = 0f;
            RenderSettings.fogEndDistance = 60f;
            RenderSettings.ambientLight = this.Color256(137, 105, 95, 255);
        }

        // The platform step runs first, so on a server the spectators are shown and then hidden
        // again.
        this.initQualityForPlatform();

        this.initQualityForServer();
    }

    public void initQualityForServer()
    {
        if (Game_CommonDefine.g_DedicatedServer)
        {
            RenderSettings.fog = false;

            Transform cameraTrans = SceneObject.transform.Find("Main Camera");

            // The camera and light children must exist under these names, and the camera must
            // carry DepthOfField34. Only Spectators may be missing.
            MonoBehaviour add8 = cameraTrans.GetComponent<DepthOfField34>();

            add8.enabled = false;

            Transform lightTrans = SceneObject.transform.Find("Directional light 1");

            lightTrans.light.shadows = LightShadows.None;

            Transform aircraft = SceneObject.transform.Find("Spectators");

            if (aircraft != null)
            {
                aircraft.gameObject.SetActiveRecursively(false);
            }
        }
    }

    public void initQualityForPlatform()
    {
        RenderSettings.fog = false;

        Transform aircraft = SceneObject.transform.Find("Spectators");

        if (aircraft != null) { aircraft.gameObject.SetActiveRecursively(true); }
    }

    private Color Color256(int r, int g, int b, int a)
    {
        return new Color((float)r / 255, (float)g / 255, (float)b / 255, (float)a / 255);
    }
}
