using UnityEngine;

/// <summary>
/// Enemy that chases the nearest living hero or companion and hits it in range, can be frozen or held
/// by skills, and adds a kill and gold when it dies.
/// </summary>
public class Enemy : MonoBehaviour
{
    HP m_pHP;
    public bool m_bDead;
    public bool m_bBoos;
    EnemyData m_tEnemyData;
    int m_nCurHP;
    float m_fAttackCD;
    float m_fBuffTime;
    HURE_STATE m_eHureState;
    Player m_pPlayer;
    Father m_pFather;

    void Awake()
    {
        Transform pEnemyHP = GameObject.Find("Canvas").transform.Find("EnemyHP");
        GameObject pHP = GameObject.Instantiate(Resources.Load("Prefabs/HP") as GameObject);
        pHP.transform.SetParent(pEnemyHP, false);
        m_pHP = pHP.GetComponent<HP>();
        m_pHP.m_fPosY = 80;
        m_pHP.SetTage(transform);
    }

    // Start is called before the first frame update
    void Start()
    {
        m_pPlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        m_pFather = FindObjectOfType(typeof(Father)) as Father;
    }

    void OnDestroy()
    {
        if (m_pHP)
            Destroy(m_pHP.gameObject);
    }

    /// <summary>
    /// Stats grow with the level; a boss has twenty times the HP and three times the attack.
    /// </summary>
    public void SetLv(int nLv)
    {
        m_tEnemyData.nLv = nLv;
        m_tEnemyData.nHP = 30 * nLv;
        m_tEnemyData.nAttack = 10 * nLv;
        m_tEnemyData.fSpeed = 2f;
        m_tEnemyData.fAttackCD = 1.5f;
        m_tEnemyData.fAttackRange = 1.5f;
        if (m_bBoos)
        {
            m_tEnemyData.nHP *= 20;
            m_tEnemyData.nAttack *= 3;
        }
        m_nCurHP = m_tEnemyData.nHP;
        m_pHP.SetHP(m_nCurHP, m_tEnemyData.nHP);
        m_pHP.SetLv(nLv);
        // Hidden until it is first hurt.
        m_pHP.SetAutoHide(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (HippieManager.Instance.m_bPause || m_bDead)
            return;

        if (m_fAttackCD > 0)
        {
            m_fAttackCD -= Time.deltaTime;
        }
        // Frozen or held, it neither moves nor attacks until the buff runs out.
        if (m_eHureState != HURE_STATE.Node)
        {
            m_fBuffTime -= Time.deltaTime;
            if (m_fBuffTime > 0)
                return;
            m_eHureState = HURE_STATE.Node;
        }

        Transform pTage = GetTage();
        if (!pTage)
            return;

        transform.LookAt(new Vector3(pTage.position.x, transform.position.y, pTage.position.z));
        if (Vector3.Distance(pTage.position, transform.position) > m_tEnemyData.fAttackRange)
        {
            transform.position = transform.position + transform.forward * m_tEnemyData.fSpeed * Time.deltaTime;
        }
        else if (m_fAttackCD <= 0)
        {
            m_fAttackCD = m_tEnemyData.fAttackCD;
            if (pTage == m_pPlayer.transform)
                m_pPlayer.OnTakeHurt(m_tEnemyData.nAttack);
            else
                m_pFather.OnTakeHurt(m_tEnemyData.nAttack);
        }
    }

    /// <summary>
    /// The nearest of the hero and the companion that is still alive, or null.
    /// </summary>
    Transform GetTage()
    {
        Transform pTage = null;
        if (!m_pPlayer.m_bDead)
            pTage = m_pPlayer.transform;
        if (m_pFather && !m_pFather.m_bDead)
        {
            if (!pTage || Vector3.Distance(m_pFather.transform.position, transform.position) < Vector3.Distance(pTage.position, transform.position))
                pTage = m_pFather.transform;
        }
        return pTage;
    }

    /// <summary>
    /// Buff 1 freezes it and buff 2 holds it, each for 2 seconds.
    /// </summary>
    public void OnTakeHurt(int nHurt, int nBuff)
    {
        if (m_bDead)
            return;

        if (nBuff == 1)
        {
            m_eHureState = HURE_STATE.Frozen;
            m_fBuffTime = 2f;
        }
        else if (nBuff == 2)
        {
            m_eHureState = HURE_STATE.BlackHole;
            m_fBuffTime = 2f;
        }

        m_nCurHP -= nHurt;
        if (m_nCurHP <= 0)
        {
            m_nCurHP = 0;
            OnDead();
        }
        m_pHP.SetHP(m_nCurHP, m_tEnemyData.nHP);
    }

    void OnDead()
    {
        m_bDead = true;
        HippieManager.Instance.m_tLevelData.nKillCout++;
        HippieManager.Instance.m_tLevelData.nGold += 10 * m_tEnemyData.nLv;
        ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent("UI_UpdateGold"), this);
        // Removed after a moment, so the last hit can be seen.
        Destroy(gameObject, 1f);
    }
}
