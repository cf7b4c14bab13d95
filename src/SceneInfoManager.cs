using LitJson;
using UnityEngine;

/// <summary>
/// The zombie waves of each level from datas/SceneInfo: an object keyed by level number, each an
/// array of 3 waves like {"Zombies": ["1001","1002"], "Boss": false}.
/// </summary>
public class SceneInfoManager
{
    private static SceneInfoManager instance;
    public static SceneInfoManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SceneInfoManager();
            }
            return instance;
        }
    }

    private JsonData sceneInfoData;
    private bool isInit = false;

    public void init()
    {
        // Reads the file once; later calls keep the loaded table.
        if (isInit)
        {
            return;
        }
        isInit = true;
        TextAsset ta = (TextAsset)Resources.Load("datas/SceneInfo");
        sceneInfoData = JsonMapper.ToObject(ta.text);
    }

    /// <summary>
    /// The waves of a level. A level past the table wraps round: with 10 levels, level 11 gets the
    /// waves of level 1.
    /// </summary>
    public JsonData GetLevelWaves(int level)
    {
        int key = ((level - 1) % sceneInfoData.Count) + 1;
        return sceneInfoData[key.ToString()];
    }
}
