/*
 * Skill slot view: Awake finds the icon, level text and name text, and SetData fills them from a
 * SkillData, loading the icon sprite from Resources by the skill's strIcon path.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneItem : MonoBehaviour
{
    Image m_pIcon;
    Text m_pLv;
    Text m_pName;
    public SkillData m_tSkillData;

    void Awake()
    {
        m_pIcon = transform.Find("Skill").GetComponent<Image>();
        m_pLv = transform.Find("LvBG").Find("Text").GetComponent<Text>();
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

    public void SetData(SkillData skillData)
    {
        m_tSkillData = skillData;
        m_pName.text = m_tSkillData.strName;
        m_pLv.text = "Lv" + m_tSkillData.nLv;
        // typeof(Sprite) asks Resources for a sprite asset at that path, and the as cast yields
        // null if nothing matching is found.
        m_pIcon.sprite = Resources.Load(m_tSkillData.strIcon, typeof(Sprite)) as Sprite;
    }
}
