using UnityEngine;

/// <summary>
/// Label that follows only the target's screen X and keeps its own Y.
/// </summary>
public class HPLabel : MonoBehaviour
{
    public Transform m_pTage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(m_pTage)
        {
            Vector3 pos1 = Camera.main.WorldToScreenPoint(m_pTage.position);
            Vector3 pos2 = transform.position;
            pos2.x = pos1.x;

            transform.position = pos2;
        }
        
    }

    public void SetTage(Transform pTage)
    {
        m_pTage = pTage;
        Update();
    }
}
