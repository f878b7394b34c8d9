using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD controller that opens the skill replacement panel (Replace) and the upgrade panel (Extract)
/// under the scene object named Canvas, and fills the Hero1 and Hero2 slots. It listens for
/// UI_UpdateSkillID, which Replace and Extract dispatch after changes, and redraws both slots from
/// the stored hero skill IDs each time.
/// </summary>
public class MainUI : MonoBehaviour
{
    /// <summary>
    /// Kept so OnDestroy can remove the same delegate that Awake registered.
    /// </summary>
    UEventListener.EventListenerDelegate m_pEVent_UI_UpdateSkillID;

    void Awake()
    {
        m_pEVent_UI_UpdateSkillID = ObjectEventDispatcher.dispatcher.addEventListener("UI_UpdateSkillID", UpdateSkill);
    }

    void OnDestroy()
    {
        ObjectEventDispatcher.dispatcher.removeEventListener("UI_UpdateSkillID", m_pEVent_UI_UpdateSkillID);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnOpenHero1()
    {
        Transform canvas = GameObject.Find("Canvas").transform;
        // Replace sets the pause itself in its Start, and UpdateList is called right away to fill
        // its list.
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/UI/Replace") as GameObject);

        // SetParent with false keeps the prefab's local layout; the next line then centres it on
        // the canvas.
        obj.transform.SetParent(canvas, false);
        obj.transform.position = canvas.position;
        obj.transform.GetComponent<Replace>().UpdateList();
    }

    public void OnOpenHero2()
    {
    }

    public void OnOpenUpLv()
    {
        // Paused here for Extract; Extract.OnClose clears the flag.
        HippieManager.Instance.m_bPause = true;

        Transform canvas = GameObject.Find("Canvas").transform;
        GameObject obj = GameObject.Instantiate(Resources.Load("Prefabs/UI/Extract") as GameObject);

        obj.transform.SetParent(canvas, false);
        obj.transform.position = canvas.position;
        obj.transform.GetComponent<Extract>().UpdateList();
    }

    public void UpdateSkill(UEvent e)
    {
        // Both slots are filled with level-1 data for the stored IDs.
        SkillData skillData = HippieManager.Instance.m_pConfigManage.GetSkillData(HippieManager.Instance.m_tLevelData.nHeroSkillID1, 1);
        transform.Find("Hero1").GetComponent<OneItem>().SetData(skillData);
        skillData = HippieManager.Instance.m_pConfigManage.GetSkillData(HippieManager.Instance.m_tLevelData.nHeroSkillID2, 1);
        transform.Find("Hero2").GetComponent<OneItem>().SetData(skillData);
    }
}
