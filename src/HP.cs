/*
 * Health bar that follows a world target on screen, showing an HP fill ratio, the current HP
 * number and an optional level label. When auto-hide is on, each SetHP call with HP left fades the
 * bar in over 0.2 seconds, holds 2 seconds and fades it out, while zero HP fades it straight out.
 * Each new hit replaces the running sequence, so the 2-second hold restarts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HP : MonoBehaviour
{
    Transform m_pTage;
    Text m_pHPText;
    Image m_pHP;
    Transform m_pLv;
    bool m_bAutoHide = false;
    public float m_fPosY;

    /// <summary>
    /// Held so the next SetHP can kill the previous fade sequence.
    /// </summary>
    Sequence m_pLastTweenAction;

    void Awake()
    { 
        m_pHP = transform.Find("HP").GetComponent<Image>();
        m_pHPText = transform.Find("Text").GetComponent<Text>();
        m_pLv = transform.Find("Lv");

        // The CanvasGroup is optional; when present the bar starts fully transparent.
        if(transform.GetComponent<CanvasGroup>())
             transform.GetComponent<CanvasGroup>().alpha = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetLv(int nLv)
    {
        m_pLv.gameObject.SetActive(true);

        m_pLv.GetComponent<Text>().text = "Lv" + nLv.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if(m_pTage)
        {
            Vector3 pos1 = Camera.main.WorldToScreenPoint(m_pTage.position);

            pos1.y += m_fPosY;
            transform.position = pos1;
        }
        
    }
    public void SetTage(Transform pTage)
    {
        m_pTage = pTage;
        Update();
    }

    public void SetHP(int nCurHP, int nMaxHP)
    {
        // Float division: 30 of 120 gives a fill of 0.25, where integer division would give 0.
        float nRate = nCurHP / (float)nMaxHP;
        m_pHP.fillAmount = nRate;
        m_pHPText.text = nCurHP.ToString();

        if (m_bAutoHide)
        {
            // Zero or negative HP fades the bar out without the hold.
            if (nRate <= 0)
            {
                transform.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
            }
            else
            {
                // Kill(false) stops the old sequence without completing it, so its pending
                // fade-out cannot hide the bar during the new hold.
                if (m_pLastTweenAction != null)
                    m_pLastTweenAction.Kill(false);

                m_pLastTweenAction = DOTween.Sequence();

                m_pLastTweenAction.Append(transform.GetComponent<CanvasGroup>().DOFade(1, 0.2f));
                m_pLastTweenAction.AppendInterval(2);
                m_pLastTweenAction.Append(transform.GetComponent<CanvasGroup>().DOFade(0, 0.2f));
            }
        }
    }

    public void SetAutoHide(bool bHide)
    {
        m_bAutoHide = bHide;
    }
}
