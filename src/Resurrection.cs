/*
 * Revival dialog. OnTouchAD requests the AD_3 rewarded ad; when that event arrives, the dialog
 * removes itself, the Player-tagged object is revived and the data is saved. OnClose instead marks
 * the level data as new, calls OnInTheGame on the manager and saves.
 */
using UnityEngine;

public class Resurrection : MonoBehaviour
{
    /// <summary>
    /// Guards OnAD so only an AD_3 event following this dialog's own request revives the player.
    /// </summary>
    private bool m_bShowAD = false;
    UEventListener.EventListenerDelegate CB_AD_3;

    // Start is called before the first frame update
    void Start()
    {
        CB_AD_3 = ObjectEventDispatcher.dispatcher.addEventListener("AD_3", OnAD);

        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);
    }

    void OnDestroy()
    {
        if (CB_AD_3 != null)
            ObjectEventDispatcher.dispatcher.removeEventListener("AD_3", CB_AD_3);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTouchAD()
    {
        m_bShowAD = true;
        HippieManager.Instance.m_pVideoAd.LoadExpressRewardAd("AD_3");
    }

    public void OnAD(UEvent e)
    {
        if (m_bShowAD)
        {
            m_bShowAD = false;
            HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);
            // Destroy is deferred, so the rest of this handler still runs.
            DeleSelf();
            // The player is looked up by tag at this moment rather than cached.
            GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().OnResurrection(false);


            HippieManager.Instance.m_SaveData.SaveJson();
        }
    }

    public void OnClose()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/TouchUI1", false);


        DeleSelf();
        // Set before OnInTheGame and the save, so both see the flag.
        HippieManager.Instance.m_tLevelData.bNew = true;
        HippieManager.Instance.OnInTheGame();
        HippieManager.Instance.m_SaveData.SaveJson();
    }

    private void DeleSelf()
    {
        GameObject.Destroy(gameObject);
    }
}
