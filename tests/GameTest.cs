using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new game through the example's scene, with its own save folder.
public abstract class GameTest : IDisposable
{
    protected const float Frame = 1f / 30f;
    readonly string m_strSave = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        Engine.DataPath = m_strSave;
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(m_strSave))
            Directory.Delete(m_strSave, true);
    }

    // Loads the scene and runs past the loading screen; with no waves unless asked.
    protected static void Start(bool bWaves = false)
    {
        Scene.Load();
        Engine.Run(0.5f);
        if (!bWaves)
            Manager.m_tLevelData.nNeedCout = 0;
    }

    protected static HippieManager Manager => HippieManager.Instance;
    protected static Player Hero => GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    protected static Father Companion => GameObject.Find("Father").GetComponent<Father>();

    protected static string Text(string strPath)
    {
        string[] vName = strPath.Split('/');
        Transform p = GameObject.Find(vName[0]).transform;
        foreach (string strName in vName.Skip(1))
            p = p.Find(strName);
        return p.GetComponent<Text>().text;
    }

    protected static bool Shows(string strText)
    {
        return Program.Screen().Contains(strText);
    }

    protected static void Play(params string[] vCommand)
    {
        foreach (string strCommand in vCommand)
            Assert.Null(Program.Command(strCommand));
    }

    // An enemy of level 1 placed at a point, as GameScene spawns them.
    protected static Enemy SpawnEnemy(Vector3 pos, string strPrefab = "Prefabs/Enemy/Enemy_1")
    {
        GameObject go = GameObject.Instantiate(Resources.Load(strPrefab) as GameObject);
        go.transform.SetParent(GameObject.Find("GameScene").transform.Find("Enemy"), false);
        go.transform.localPosition = pos;
        Enemy pEnemy = go.GetComponent<Enemy>();
        pEnemy.SetLv(1);
        return pEnemy;
    }

    // The HP shown on the bar of the one enemy on the field.
    protected static int EnemyHP()
    {
        return int.Parse(GameObject.Find("Canvas").transform.Find("EnemyHP").GetChild(0).Find("Text").GetComponent<Text>().text);
    }

    protected static int State(GameObject go)
    {
        return go.GetComponent<Animator>().GetInteger("ActionState");
    }

    protected static AudioSource[] Sounds()
    {
        Transform pParent = GameObject.Find("SoundParent").transform;
        return Enumerable.Range(0, pParent.childCount).Select(i => pParent.GetChild(i).GetComponent<AudioSource>()).ToArray();
    }

    protected static int Level(int nID)
    {
        return Manager.GetEffectLv(nID);
    }
}
