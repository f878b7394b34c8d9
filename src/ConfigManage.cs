using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the skill table from Resources/Config/Config; a row's nHurt is its value for one level.
/// </summary>
public class ConfigManage
{
    [System.Serializable]
    public class ConfigData
    {
        public List<SkillData> vSkill;
        public int[] vHero1Skill;
        public List<string> vChatP;
    }

    List<SkillData> m_vSkillData;
    // Upgradable ids in table order; the save's vEFFECTLV follows this order.
    public List<int> m_vShuXing;
    public int[] m_vHero1Skill;
    public List<string> m_vChatP;

    public void Init()
    {
        TextAsset pText = Resources.Load<TextAsset>("Config/Config");
        ConfigData tData = JsonUtility.FromJson<ConfigData>(pText.text);
        m_vSkillData = tData.vSkill;
        m_vHero1Skill = tData.vHero1Skill;
        m_vChatP = tData.vChatP;
        m_vShuXing = new List<int>();
        for (int i = 0; i < m_vSkillData.Count; i++)
        {
            m_vShuXing.Add(m_vSkillData[i].nID);
        }
    }

    public SkillData GetSkillData(int nID, int nLv)
    {
        SkillData tData = new SkillData();
        for (int i = 0; i < m_vSkillData.Count; i++)
        {
            if (m_vSkillData[i].nID == nID)
            {
                tData = m_vSkillData[i];
                tData.nLv = nLv;
                tData.nHurt = tData.nHurt * nLv;
                break;
            }
        }
        return tData;
    }
}
