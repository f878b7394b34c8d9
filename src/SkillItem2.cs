/*
 * Row in the Replace list. SetData shows the skill's description and its name with level, and
 * stores the touch callback that OnTouchSkill later calls with this row and its SkillData. The row
 * for the skill currently equipped as hero 1 gets a disabled button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillItem2 : MonoBehaviour
{
    Transform m_pDes;
    Text m_pName;
    public SkillData m_SkillData;
    /// <summary>
    /// Supplied by SetData; Replace passes its OnTouchSkillTeplace.
    /// </summary>
    UEventListener.SkillTouchDelegate m_pSkillTouchDelegate;

    public Transform m_pBtn;

    void Awake()
    {
        m_pDes = transform.Find("Des");
        m_pBtn = transform.Find("Button");

        m_pName = transform.Find("Name").GetComponent<Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetData(SkillData skillData, UEventListener.SkillTouchDelegate skillTouchDelegate)
    {
        m_pSkillTouchDelegate = skillTouchDelegate;
        m_SkillData = skillData;
        m_pDes.GetComponent<Text>().text = m_SkillData.strDes;
        m_pName.text = m_SkillData.strName + "Lv" + m_SkillData.nLv;

        // The equipped skill's button is relabelled as in use, its image hidden and interaction
        // turned off, so it cannot be chosen again.
        if(skillData.nID == HippieManager.Instance.m_tLevelData.nHeroSkillID1)
        {
            m_pBtn.Find("Text").GetComponent<Text>().text = "使用中";
            m_pBtn.Find("Image").gameObject.SetActive(false);
            m_pBtn.GetComponent<Button>().interactable = false;
        }
    }

    public void OnTouchSkill()
    {
        // Touching before SetData has run does nothing.
        if (m_pSkillTouchDelegate != null)
            m_pSkillTouchDelegate(gameObject, m_SkillData);
    }
}
