/*
 * Runs the enemy waves of the main scene and keeps the gold and kill counters on screen up to
 * date. It registers for the "UI_UpdateGold" event in Awake and unregisters in OnDestroy.
 * OnNewGame clears the enemies and either resets the level data or resumes from the saved kill
 * count. From then on, Update spawns up to three enemies every 3 seconds through CreateEnemy.
 * nCurCout counts spawned enemies and nKillCout counts killed ones, so their difference is the
 * number alive. A boss flag set on every hundredth spawn halts spawning until all spawned enemies
 * are dead.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameScene : MonoBehaviour
{
    float m_fTime ;
    Text m_pGoldText;
    Text m_pKillText;
    /// <summary>
    /// True from the moment a boss is spawned until nKillCout catches up with nCurCout.
    /// </summary>
    bool m_bHaveBoss;
    public Transform[] m_vEnemyEntrance;
    UEventListener.EventListenerDelegate m_pEVent_UI_UpdateGold;
    private void Awake()
    {
        m_pEVent_UI_UpdateGold = ObjectEventDispatcher.dispatcher.addEventListener("UI_UpdateGold", OnUpdateGold);
        m_pGoldText = GameObject.Find("Canvas").transform.Find("FatheUI").Find("Gold").Find("Text").GetComponent<Text>();
        m_pKillText = GameObject.Find("Canvas").transform.Find("FatheUI").Find("Kill").Find("Text").GetComponent<Text>();
    }
    private void OnDestroy()
    {
        ObjectEventDispatcher.dispatcher.removeEventListener("UI_UpdateGold", OnUpdateGold);
        
    }
    /// <summary>
    /// Ignores its argument, which is why OnNewGame can call it with null.
    /// </summary>
    void OnUpdateGold(UEvent e)
    {
        m_pGoldText.text =HippieManager.Instance.m_tLevelData.nGold.ToString();
        m_pKillText.text = HippieManager.Instance.m_tLevelData.nKillCout.ToString();
    }
    // Start is called before the first frame update
    void Start()
    {

       
    }

    public void OnNewGame(bool bReSave = false)
    {

        Transform pEnemy = transform.Find("Enemy");
        for (int i = 0; i < pEnemy.childCount; i++)
        {
            GameObject.Destroy(pEnemy.GetChild(i).gameObject);
        }
        if (!bReSave) {
            HippieManager.Instance.m_tLevelData = HippieManager.Instance.m_SaveData.GetInitUserData();
            HippieManager.Instance.m_tLevelData.nCurCout = 0;
            HippieManager.Instance.m_tLevelData.nKillCout = 0;
            HippieManager.Instance.m_tLevelData.nNeedCout =10000;
            HippieManager.Instance.m_tLevelData.nGold = 0;
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().OnResurrection(false);
        }
        else
        {
            // The enemies alive at save time were just destroyed, so the spawn counter is rewound
            // to the kill count. This makes them spawn again.
            HippieManager.Instance.m_tLevelData.nCurCout = HippieManager.Instance.m_tLevelData.nKillCout;
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().OnResurrection(true);
        }
        OnUpdateGold(null);
        HippieManager.Instance.m_pSoundManager.PlayBGM("Sound/BG1", true);


    }

    // Update is called once per frame
    void Update()
    {
        if (HippieManager.Instance.m_bPause)
            return;

        // Once everything spawned is dead, the boss phase ends and the timer restarts, so the next
        // batch comes a full 3 s later.
        if (m_bHaveBoss && HippieManager.Instance.m_tLevelData.nKillCout == HippieManager.Instance.m_tLevelData.nCurCout)
        {
            m_bHaveBoss = false;
            m_fTime = 0;
        }
        m_fTime += Time.deltaTime;
        if (m_fTime >=3)
        {
            m_fTime = 0;
            GameObject pPlayer = GameObject.FindGameObjectWithTag("Player");
            Transform pEnemy = transform.Find("Enemy");
            for (int i = 0; i < 3; i++)
            {
                if (HippieManager.Instance.m_tLevelData.nCurCout  < HippieManager.Instance.m_tLevelData.nNeedCout)
                {
                    // At most 50 enemies may be alive; a full field skips this tick's spawns.
                    if (HippieManager.Instance.m_tLevelData.nCurCout - HippieManager.Instance.m_tLevelData.nKillCout >= 50)
                    {
                        continue;
                    }
                    // Returning here means nothing more spawns while a boss is alive, including
                    // the rest of the batch after the boss itself.
                    if (m_bHaveBoss)
                        return;
                    HippieManager.Instance.m_tLevelData.nCurCout++;
                    CreateEnemy(HippieManager.Instance.m_tLevelData.nCurCout);
                }
                else
                {
                    continue;
                }
            }
        }
    }

    void CreateEnemy(int nIdex)
    {
        // nCurCout equals nIdex here. A spawn count of 100, 200 and so on turns this spawn into
        // the boss.
        if (HippieManager.Instance.m_tLevelData.nCurCout % 100 ==0)
        {
            m_bHaveBoss = true;
        }
        Transform pEnemy = transform.Find("Enemy");
        GameObject pPre;
        if (m_bHaveBoss)
        {
            pPre = Resources.Load("Prefabs/Enemy/Boss_1") as GameObject;
        }
        else
        {
            pPre = Resources.Load("Prefabs/Enemy/Enemy_1") as GameObject;
        }
        GameObject pTest = GameObject.Instantiate(pPre);
        pTest.transform.SetParent(pEnemy, false);
        pTest.GetComponent<Enemy>().m_bBoos = m_bHaveBoss;
        Vector3 pos = new Vector3(0, 0, 25);
        // Spawns rotate through entrances 0, 1, 2 by count, so m_vEnemyEntrance needs at least
        // three entries.
        int nIdex1 = nIdex % 3;
        pos.x = m_vEnemyEntrance[nIdex1].position.x;
        pos.z = m_vEnemyEntrance[nIdex1].position.z;
        // The level rises by one every 100 spawns. For example, counts 1 to 100 give level 1, and
        // 101 gives level 2.
        int nLv = Mathf.CeilToInt(nIdex / 100f);
        pTest.transform.localPosition = pos;
        pTest.name = "Enemy";
        pTest.GetComponent<Enemy>().SetLv(nLv);

        Vector3 eulerAngles = pTest.transform.localEulerAngles;
        eulerAngles.y = 180;
        pTest.transform.localEulerAngles = eulerAngles;
    }

}
