/*
 * Upgrade panel that lists every attribute effect with its current value and grants random
 * level-ups, paid either with 100 gold or with an AD_1 rewarded ad. Both routes first check the
 * allowance: upgrades used must stay below 5 plus one per 10 kills. OnUpLv then picks a random
 * effect still under its level cap, raises its level, saves, rebuilds the list and dispatches
 * UI_UpdateSkillID. m_vShuXing and vEFFECTLV are read as parallel arrays, so index n pairs an
 * effect ID with its level.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Extract : MonoBehaviour
{
    /// <summary>
    /// Set only after OnTouchAD asks for the ad, so an AD_1 event without a prior request from this
    /// panel is ignored.
    /// </summary>
    private bool m_bShowAD = false;
    /// <summary>
    /// Kept so OnDestroy removes exactly this delegate from the dispatcher.
    /// </summary>
    UEventListener.EventListenerDelegate CB_AD_1;

    public Transform m_pList;

    bool m_bUp;
    int m_nUpID;

    // Start is called before the first frame update
    void Start()
    {
        CB_AD_1 = ObjectEventDispatcher.dispatcher.addEventListener("AD_1", OnAD);

        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);
    }

    void OnDestroy()
    {
        // Null if the object is destroyed before Start ran, in which case nothing was registered.
        if (CB_AD_1 != null)
            ObjectEventDispatcher.dispatcher.removeEventListener("AD_1", CB_AD_1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateList()
    {
        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int i = 0; i < m_pList.childCount; i++)
        {
            Destroy(m_pList.GetChild(i).gameObject);
        }

        for (int n = 0; n < HippieManager.Instance.m_pConfigManage.m_vShuXing.Count; n++)
        {
            // Level-1 data is scaled linearly by the stored level: a level-1 nHurt of 5 at level 3
            // is shown as 15.
            SkillData skillData = HippieManager.Instance.m_pConfigManage.GetSkillData(HippieManager.Instance.m_pConfigManage.m_vShuXing[n], 1);
            skillData.nLv = HippieManager.Instance.m_tLevelData.vEFFECTLV[n];
            skillData.nHurt = skillData.nHurt * skillData.nLv;
            GameObject item = GameObject.Instantiate(Resources.Load("Prefabs/UI/ExtractText") as GameObject);

            item.transform.SetParent(m_pList.transform, false);

            // S1 to S4 show their level; other IDs ending in 2 show the scaled value as a
            // percentage; every other effect shows the plain number.
            if(skillData.nID == (int)EFFECT_TYEP.S1 || skillData.nID == (int)EFFECT_TYEP.S2 || skillData.nID == (int)EFFECT_TYEP.S3 || skillData.nID == (int)EFFECT_TYEP.S4)
                item.GetComponent<Text>().text = string.Format("{0}  <color=green>LV{1}</color>", skillData.strName, skillData.nLv);
            else if(skillData.nID %10 == 2)
                item.GetComponent<Text>().text = string.Format("{0}  <color=green>{1}%</color>", skillData.strName, skillData.nHurt);
            else
                item.GetComponent<Text>().text = string.Format("{0}  <color=green>{1}</color>", skillData.strName, skillData.nHurt);
        }

        // Integer division: 23 kills and 4 upgrades used give 23 / 10 + 5 - 4 = 3 upgrades left.
        int nUPGCount = HippieManager.Instance.m_tLevelData.nKillCout / 10 + 5 - HippieManager.Instance.m_tLevelData.nUpgradeCount;
        m_pTips.text = string.Format("剩余升级次数<color=green>{0}</color>次，每消灭10个敌人可 升级次数+1。", nUPGCount);
    }

    public Text m_pTips;

    /// <summary>
    /// Both arguments are ignored; the method only asks listeners such as MainUI to refresh the
    /// hero skill slots.
    /// </summary>
    public void OnTouchSkillTeplace(GameObject obj, SkillData skillData)
    {

        ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent("UI_UpdateSkillID"), this);
    }

    public void OnClose()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/TouchUI1", false);
        // Undoes the pause that MainUI.OnOpenUpLv sets when it opens this panel.
        HippieManager.Instance.m_bPause = false;
        Destroy(gameObject);
    }

    public void OnTouchAD()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);

        // The same allowance as in UpdateList: blocked once used upgrades reach 5 + kills / 10.
        if (HippieManager.Instance.m_tLevelData.nUpgradeCount >= HippieManager.Instance.m_tLevelData.nKillCout / 10 + 5)
        {
            // Kills still needed for the next allowance: with 23 kills, 10 - 3 = 7.
            int nDiffer = 10 - HippieManager.Instance.m_tLevelData.nKillCout % 10;
            HippieManager.Instance.ShowTextTips("还需要消灭" + nDiffer + "个敌人！");
            return;
        }

        // OnAD grants the upgrade when the AD_1 event arrives and this flag is still set.
        m_bShowAD = true;
        HippieManager.Instance.m_pVideoAd.LoadExpressRewardAd("AD_1");
    }

    void OnAD(UEvent e)
    {
        if (m_bShowAD)
        {
            // Cleared before upgrading, so a repeated AD_1 event grants only one level.
            m_bShowAD = false;

            OnUpLv();
        }
    }

    public void OnTouchUp()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);

        if (HippieManager.Instance.m_tLevelData.nUpgradeCount >= HippieManager.Instance.m_tLevelData.nKillCout / 10 + 5)
        {
            int nDiffer = 10 - HippieManager.Instance.m_tLevelData.nKillCout % 10;
            HippieManager.Instance.ShowTextTips("还需要消灭" + nDiffer + "个敌人！");
            return;
        }

        // Gold is checked after the allowance, so a player with no upgrades left hears about kills
        // rather than gold.
        if (HippieManager.Instance.m_tLevelData.nGold < 100)
        {
            HippieManager.Instance.ShowTextTips("当前金币不够！");
            return;
        }

        // Deducted before OnUpLv, which saves, so the lower gold is stored together with the new
        // level.
        HippieManager.Instance.m_tLevelData.nGold -= 100;

        OnUpLv();

        ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent("UI_UpdateGold"), this);
    }

    void OnUpLv()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/coin2", false);

        // Candidate pool: S1 to S4 while below level 10, Sucking below 5, Crit_p below 20, and any
        // other effect with no cap.
        List<int> effectid = new List<int>();
        for (int n = 0; n < HippieManager.Instance.m_pConfigManage.m_vShuXing.Count; n++)
        {
            if (HippieManager.Instance.m_pConfigManage.m_vShuXing[n] == (int)EFFECT_TYEP.S1 || HippieManager.Instance.m_pConfigManage.m_vShuXing[n] == (int)EFFECT_TYEP.S2
                || HippieManager.Instance.m_pConfigManage.m_vShuXing[n] == (int)EFFECT_TYEP.S3 || HippieManager.Instance.m_pConfigManage.m_vShuXing[n] == (int)EFFECT_TYEP.S4)
            {
                if (HippieManager.Instance.m_tLevelData.vEFFECTLV[n] < 10)
                    effectid.Add(HippieManager.Instance.m_pConfigManage.m_vShuXing[n]);
            }
            else if(HippieManager.Instance.m_pConfigManage.m_vShuXing[n] == (int)EFFECT_TYEP.Sucking)
            {
                if (HippieManager.Instance.m_tLevelData.vEFFECTLV[n] < 5)
                    effectid.Add(HippieManager.Instance.m_pConfigManage.m_vShuXing[n]);
            }
            else if (HippieManager.Instance.m_pConfigManage.m_vShuXing[n] == (int)EFFECT_TYEP.Crit_p)
            {
                if (HippieManager.Instance.m_tLevelData.vEFFECTLV[n] < 20)
                    effectid.Add(HippieManager.Instance.m_pConfigManage.m_vShuXing[n]);
            }
            else
                effectid.Add(HippieManager.Instance.m_pConfigManage.m_vShuXing[n]);
        }

        // The integer overload of Random.Range excludes its upper bound, so nIndex falls in 0 to
        // Count - 1.
        int nIndex = Random.Range(0, effectid.Count);
        int nShuXingID = effectid[nIndex];
        // Raises the first slot holding the chosen ID; break keeps a duplicate ID from being
        // raised twice.
        for (int n = 0; n < HippieManager.Instance.m_pConfigManage.m_vShuXing.Count; n++)
        {
            if (HippieManager.Instance.m_pConfigManage.m_vShuXing[n] == nShuXingID)
            {
                HippieManager.Instance.m_tLevelData.vEFFECTLV[n] = HippieManager.Instance.m_tLevelData.vEFFECTLV[n] + 1;

                break;
            }
        }

        // Level-1 data is used for the message, so nHurt here is the per-level step that
        // UpdateList multiplies by the level.
        SkillData skillData = HippieManager.Instance.m_pConfigManage.GetSkillData(nShuXingID, 1);

        string strInfo = "";
        if (skillData.nID == (int)EFFECT_TYEP.S1 || skillData.nID == (int)EFFECT_TYEP.S2 || skillData.nID == (int)EFFECT_TYEP.S3 || skillData.nID == (int)EFFECT_TYEP.S4)
            strInfo = string.Format("{0} Lv +1 !", skillData.strName);
        else if (skillData.nID % 10 == 2)
            strInfo = string.Format("{0} +{1}% !", skillData.strName, skillData.nHurt);
        else
            strInfo = string.Format("{0} +{1} !", skillData.strName, skillData.nHurt);

        HippieManager.Instance.ShowTextTips(strInfo);

        // Counts against the allowance that OnTouchUp and OnTouchAD check.
        HippieManager.Instance.m_tLevelData.nUpgradeCount++;

        HippieManager.Instance.m_SaveData.SaveJson();

        // Rebuilds the list so the raised level and the remaining count show at once.
        UpdateList();


        ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent("UI_UpdateSkillID"), this);
    }
}
