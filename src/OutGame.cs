using UnityEngine;

/// <summary>
/// Exit prompt: close it or quit the application.
/// </summary>
public class OutGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose", false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnCloss()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose1", false);
        GameObject.Destroy(gameObject);
    }

    public void OnOutGame()
    {
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/UI/UIchoose1", false);
        GameObject.Destroy(gameObject);
        // Application.Quit does nothing in the editor, so there only the panel closes.
        Application.Quit();
    }
}
