/*
 * Panel listing hero 1's skills at their current effect levels, letting the player swap the
 * equipped one after a rewarded ad. A row's button stores the choice and requests AD_2. When the
 * AD_2 event arrives, the choice is written to nHeroSkillID1, saved and broadcast as
 * UI_UpdateSkillID, and the panel closes. The game stays paused from Start until OnClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class Replace : MonoBehaviour
{
    /// <summary>
    /// Set only after a row requests the ad, so an unrequested AD_2 event changes nothing.
    /// </summary>
    private bool m_bShowAD = false;
    UEventListener.EventListenerDelegate CB_AD_2;
    public Transform m_pList;
    // Start is called before the first frame update
    void Start()
    {
        CB_AD_2 = ObjectEventDispatcher.dispatcher.addEventListener("AD_2", OnAD);

        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);

        HippieManager.Instance.m_bPause = true;
    }

    void OnDestroy()
    {
        if(CB_AD_2 != null)
            ObjectEventDispatcher.dispatcher.removeEventListener("AD_2", CB_AD_2);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateList()
    {
        // Destroy is deferred to the end of the frame, so the indices stay valid during the loop.
        for (int i = 0; i < m_pList.childCount; i++)
        {
            Destroy(m_pList.GetChild(i).gameObject);
        }


        int[] vHero1Skill = HippieManager.Instance.m_pConfigManage.m_vHero1Skill;
        for (int n = 0; n < vHero1Skill.Length; n++)
        {
            // Rows show the current effect level, unlike Extract, which builds its rows from
            // level-1 data.
            int nLv = HippieManager.Instance.GetEffectLv(vHero1Skill[n]);
            SkillData skillData = HippieManager.Instance.m_pConfigManage.GetSkillData(vHero1Skill[n], nLv);
            GameObject item = GameObject.Instantiate(Resources.Load("Prefabs/UI/SkillItem2") as GameObject);

            item.transform.SetParent(m_pList.transform, false);
            // Each row's button calls back into OnTouchSkillTeplace with its own SkillData.
            item.transform.GetComponent<SkillItem2>().SetData(skillData, OnTouchSkillTeplace);
        }
    }

    public void OnClose()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/TouchUI1", false);

        HippieManager.Instance.m_bPause = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// The skill picked before the ad; read only in OnAD.
    /// </summary>
    SkillData m_tSkillData;

    public void OnTouchSkillTeplace(GameObject obj, SkillData skillData)
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);
        // A second touch before the ad event overwrites the choice, so OnAD applies the last one.
        m_tSkillData = skillData;
        m_bShowAD = true;
        HippieManager.Instance.m_pVideoAd.LoadExpressRewardAd("AD_2");
    }

    void OnAD(UEvent e)
    {
        if (m_bShowAD)
        {
            m_bShowAD = false;

            HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);

            HippieManager.Instance.m_tLevelData.nHeroSkillID1 = m_tSkillData.nID;

            HippieManager.Instance.m_SaveData.SaveJson();
            ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent("UI_UpdateSkillID"), this);

            // OnClose also unpauses the game, and destroying the panel removes the AD_2 listener.
            OnClose();
        }
    }
}
