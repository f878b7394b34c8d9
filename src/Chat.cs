/*
 * Shows a short text line that floats above a world object on screen. Its CanvasGroup fades in
 * over 0.5 seconds, holds for 5 seconds, fades out over 0.5 seconds and then the object destroys
 * itself. SetTage supplies the text and the target, and Update then keeps the element at the
 * target's screen point raised by m_fPosY.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Chat : MonoBehaviour
{
    Transform m_pTage;
    Text m_pText;
    public float m_fPosY = 100;

    void Awake()
    {
        m_pText = transform.Find("Text").GetComponent<Text>();
        // The fade starts in Awake, so the roughly 6-second lifetime counts from creation, not
        // from the SetTage call.
        PlayFadeAction();
    }


    void PlayFadeAction()
    {
        transform.GetComponent<CanvasGroup>().alpha = 0;

        Sequence tweenAction = DOTween.Sequence();

        tweenAction.Append(transform.GetComponent<CanvasGroup>().DOFade(1, 0.5f));
        tweenAction.AppendInterval(5);
        tweenAction.Append(transform.GetComponent<CanvasGroup>().DOFade(0, 0.5f));
        tweenAction.OnComplete(delegate ()
        {
            Destroy(gameObject);
        });
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (m_pTage)
        {
            Vector3 pos1 = Camera.main.WorldToScreenPoint(m_pTage.position);

            pos1.y += m_fPosY;
            transform.position = pos1;

        }
    }

    public void SetTage(Transform pTage, string str)
    {
        m_pText.text = str;
        m_pTage = pTage;
        // Calling Update directly places the label at once instead of waiting for the next frame.
        Update();
    }
}
