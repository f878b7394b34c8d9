/*
 * Acts as a scene-wide singleton that owns the shared services and the current level data, and
 * builds short-lived UI popups. Init builds the config, save, sound and ad objects, loads the
 * saved level data, and then calls OnInTheGame. That method uses two 0.1 s tween delays to start
 * or resume the game in GameScene and afterwards hide the loading screen. Effect lookups pair each
 * configured attribute ID with the level stored at the same index in the level data.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HippieManager : MonoBehaviour
{
    public static HippieManager _instance;
    public static HippieManager Instance
    {
        get
        {
            if (null == _instance)
            {
                // The instance is found lazily on first access and cached; it stays null if no
                // HippieManager exists in the scene.
                _instance = FindObjectOfType(typeof(HippieManager)) as HippieManager;
            }
            return _instance;
        }
    }
    public float m_fPosScale ;
    public Vector2 m_vSizeDifference;
    public SoundManager m_pSoundManager;
    public SaveData m_SaveData;
    public ConfigManage m_pConfigManage;
    public VideoAd m_pVideoAd;
    public GameObject m_pRockerTool;
    public LevelData m_tLevelData ;
   
    public bool m_bPause;
    /// <summary>
    /// 第一次初始化
    /// </summary>
    public void Init()
    {
        ShowLoading(true);
        m_tLevelData = new LevelData();
        m_pConfigManage = new ConfigManage();
        m_pConfigManage.Init();
        m_SaveData = new SaveData();
        m_pSoundManager = new SoundManager();
        m_pSoundManager.Init();
        
        m_pVideoAd = new VideoAd();
        m_pVideoAd.InitAdNative();
        // Replaces the LevelData created at the start of Init with the saved one.
        m_tLevelData = m_SaveData.ReadJson();
        OnInTheGame();
    }
    public void ShowLoading(bool bShow)
    {
        GameObject.Find("LoadingCanvas").transform.Find("Loading").gameObject.SetActive(bShow);
    }
    public void OnShowResurrection()
    {
        Transform pCanvas = GameObject.Find("Canvas").transform.Find("UI");
        GameObject pPre = Resources.Load("Prefabs/UI/Resurrection") as GameObject;
        GameObject pOutTool = GameObject.Instantiate(pPre);
        pOutTool.transform.SetParent(pCanvas, false);
    }

    public void ShowTextTips(string strData)
    {
        ShowTextTips(strData, 0);
    }
    public void ShowTextTips(string strData ,int nType)
    {
        Transform pCanva = GameObject.Find("Canvas").transform;

        GameObject pPre = Resources.Load("Prefabs/UI/TipsText") as GameObject;
        GameObject pTipsText = GameObject.Instantiate(pPre);
        pTipsText.transform.SetParent(pCanva, false);
        pTipsText.transform.position = pCanva.position;
        Text pText = pTipsText.transform.Find("Text").GetComponent<Text>();
        pText.text = strData;
        // Type 0 is pale yellow and type 1 is green; any other type keeps the prefab's color.
        if (nType == 0)
        {
            pText.color = new Color(255 / 255f, 255 / 255f, 160 / 255f);
        }
        else if (nType == 1)
        {
            pText.color = new Color(0, 255 / 255f, 0);
        }
        pText.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 100);
        Sequence s = DOTween.Sequence();
        s.Append(pText.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f));
        pText.transform.DOMoveY(pText.transform.position.y + 60, 0.5f);
        // The tip scales up over 0.1 s, waits 1.5 s, then fades over 0.6 s and is destroyed. It
        // also rises 60 units over 0.5 s at the same time.
        s.AppendInterval(1.5f);
        s.AppendCallback(() =>
        {
            pText.GetComponent<Text>().DOFade(0f, 0.6f).OnComplete(() => { GameObject.Destroy(pTipsText); });
        });
        
    }

    public void OnInTheGame()
    {
        ShowLoading(true);
        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.1f);
        s.AppendCallback(()=>{ 
                GameObject pGameScene = GameObject.Find("GameScene");
                if (m_tLevelData.bNew == false)
                {
                    pGameScene.GetComponent<GameScene>().OnNewGame(true);
                }
                else
                {
                    pGameScene.GetComponent<GameScene>().OnNewGame();
                }                
            }
        );
        s.AppendInterval(0.1f);
        s.AppendCallback(() => {
            ShowLoading(false);
            // This reads bNew from the data present after OnNewGame ran, which for a new game is
            // the data from GetInitUserData. Clearing it makes the tip show only once.
            if (m_tLevelData.bNew)
            {
                ShowTextTips("没有教学，冲啊！奥利给！");
                m_tLevelData.bNew = false;
            }


        });
    }

    public void OnADCallback(string str1)
    {
        // The string from the ad callback becomes the event name.
        ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent(str1), this);
    }
    /// <summary>
    /// Finds the index of nID in m_vShuXing and returns the level at the same index of vEFFECTLV.
    /// An unknown ID gives 0.
    /// </summary>
    public int GetEffectLv(int nID)
    {
        int nLv = 0;
        for (int i =0;i< m_pConfigManage.m_vShuXing.Count; i++)
        {
            if (m_pConfigManage.m_vShuXing[i] == nID)
            {
                nLv = HippieManager.Instance.m_tLevelData.vEFFECTLV[i];
                break;
            }
        }
        return nLv;
    }
    public int GetEffectValue(int nID)
    {
        // The per-level damage of the skill's level-1 data scaled by the effect level; an
        // unlearned effect yields 0.
        return m_pConfigManage.GetSkillData(nID, 1).nHurt * GetEffectLv(nID);
    }
}
