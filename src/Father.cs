/*
 * Drives the companion character that follows the player: it keeps its own hit points and HP bar,
 * walks toward the player with A* pathfinding, and shows floating damage numbers and chat bubbles.
 * The animator's integer "ActionState" is the only record of its current action. SetActionState is
 * the single place that changes it, and it also switches AIPath movement, starts the move cooldown
 * and plays sounds. Update reads this state each frame to choose between idling and walking, and
 * damage from OnTakeHurt pushes it into Hit or Die.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Pathfinding;


public class Father : MonoBehaviour
{
    HP m_pHP;
    int m_nMaxHP;
    int m_nCurHP;
    public bool m_bDead;
    Transform m_pPlayer;
    Animator m_pAnimator;
    Rigidbody m_pRigid;
    Seeker m_pSeeker;
    AIPath m_pAIPath;
    /// <summary>
    /// Seconds left before walking may start again; set to 1 whenever the state leaves Walk, so the
    /// character pauses after stopping instead of jittering.
    /// </summary>
    float m_fMoveCD;
    /// <summary>
    /// Seconds since the last chat bubble; it resets after passing 30.
    /// </summary>
    float m_fChatTime;
    // Start is called before the first frame update
    void Start()
    {
        m_nMaxHP = 1000;
        m_nCurHP = m_nMaxHP;
        // HP is set while m_nCurHP equals m_nMaxHP, so the bar starts full at 1000.
        m_pHP = GameObject.Find("Canvas").transform.Find("FatheUI").Find("Hero").GetComponent<HP>();
        m_pHP.SetHP(m_nCurHP, m_nMaxHP);
        m_pHP.m_fPosY =  -30;
        m_pPlayer = GameObject.FindGameObjectWithTag("Player").transform;
        m_pAnimator = this.GetComponent<Animator>();
        m_pRigid = GetComponent<Rigidbody>();

        m_pSeeker= GetComponent<Seeker>();
        m_pAIPath = GetComponent<AIPath>();
    }

    // Update is called once per frame
    void Update()
    {
        // While the game is paused, the character is held in Idle, which also turns off AIPath
        // movement.
        if (HippieManager.Instance.m_bPause)
        {
            SetActionState((int)ACTION_FATHE_TYEP.Idle);
            return;
        }
        if (m_bDead)
                return;

            m_fChatTime += Time.deltaTime;
        if (m_fChatTime > 30)
        {
            m_fChatTime = 0;
            string str = HippieManager.Instance.m_pConfigManage.m_vChatP[Random.Range(0, HippieManager.Instance.m_pConfigManage.m_vChatP.Count)];
            ShowChat(str);
        }

        if (m_fMoveCD > 0)
        {
           m_fMoveCD -= Time.deltaTime;
        }
        // The state is read before CheckActionComplete runs. If a Hit animation ends and switches
        // to Idle this frame, the function still returns below, and movement resumes on the next
        // frame.
        int actionState = GetActionState();

        CheckActionComplete();
        if (actionState == (int)ACTION_FATHE_TYEP.Hit)
            return;

        if (m_pPlayer)
        {
            // The character only chases when it is more than 3 units from the player and the
            // cooldown has run out; inside that range it idles. The path is requested again every
            // frame while walking.
            if (Vector3.Distance(m_pPlayer.position, this.transform.position) > 3 && m_fMoveCD <= 0)
            {
                SetActionState((int)ACTION_FATHE_TYEP.Walk);
                m_pSeeker.StartPath(this.transform.position, m_pPlayer.position);
                return;
            }
            SetActionState((int)ACTION_FATHE_TYEP.Idle);
            
           
        }
    }


    public void ShowChat(string str)
    {
        Transform pAllText = GameObject.Find("Canvas").transform.Find("EnemyHP");
        GameObject pChat = GameObject.Instantiate(Resources.Load("Prefabs/Chat") as GameObject);
        pChat.transform.SetParent(pAllText, false);
        // Places the bubble 150 units above the tracked transform.
        pChat.GetComponent<Chat>().m_fPosY = 150;
        pChat.GetComponent<Chat>().SetTage(this.transform, str);
    }
    /// <summary>
    /// Restores full HP and Idle before clearing m_bDead, so Update resumes with a clean state.
    /// </summary>
    public void OnResurrection()
    {
        m_nCurHP = m_nMaxHP;
        m_pHP.SetHP(m_nCurHP, m_nMaxHP);
        SetActionState((int)ACTION_FATHE_TYEP.Idle);
        m_bDead = false;
    }
    /// <summary>
    /// Death is reached when HP hits 0 or below; the value is clamped to 0 so the bar never shows a
    /// negative value. A hit received while already in Hit does not restart the animation or its
    /// sound, because SetActionState ignores a repeated state.
    /// </summary>
    public void OnTakeHurt(int fHurt)
    {
        if (m_bDead)
            return;

       
        m_nCurHP -= fHurt;
        if (m_nCurHP <= 0)
        {
            m_nCurHP = 0;
            m_bDead = true;
            SetActionState((int)ACTION_FATHE_TYEP.Die);
            HippieManager.Instance.OnShowResurrection();
        }
        else
        {
            SetActionState((int)ACTION_FATHE_TYEP.Hit);
        }
       
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/fast_weiss_imp_2");
        ShowText(fHurt);
        m_pHP.SetHP(m_nCurHP, m_nMaxHP);
    }
    void ShowText(int nHur)
    {
        Transform pCanva = GameObject.Find("Canvas").transform;

        GameObject pPre = Resources.Load("Prefabs/HPText") as GameObject;

        GameObject pText = GameObject.Instantiate(pPre);
        pText.AddComponent<Text>();
        pText.GetComponent<Text>().text = nHur.ToString();
        pText.transform.SetParent(pCanva, false);
        Vector3 pos = Camera.main.WorldToScreenPoint(this.transform.position);
        // Random.Range with ints excludes the upper bound, so the number is shifted by -20 to 19
        // pixels horizontally.
        int ran = Random.Range(-20, 20);
        pos.x += ran;
        pos.y += 100;
        pText.transform.position = pos;
        Sequence s = DOTween.Sequence();

        s.Append(pText.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f));
        // Runs alongside the sequence rather than inside it. The text rises 60 pixels over 0.5 s
        // while the sequence scales it up for 0.1 s and then waits 0.5 s. At 0.6 s it fades out
        // over 0.5 s and is destroyed.
        pText.transform.DOMoveY(pos.y + 60, 0.5f);
        s.AppendInterval(0.5f);
        pText.GetComponent<Text>().color = new Color(1f, 0f, 0f, 1);
        pText.GetComponent<HPLabel>().SetTage(this.transform);
        s.AppendCallback(() =>
        {
            pText.GetComponent<Text>().DOFade(0f, 0.5f).OnComplete(() => { GameObject.Destroy(pText); });
        });
    }

    void CheckActionComplete()
    {
        AnimatorStateInfo currentState = m_pAnimator.GetCurrentAnimatorStateInfo(0);
        // A normalizedTime above 1 means the current state has played through once.
        if (currentState.normalizedTime > 1f)
        {
            if (currentState.IsName(ACTION_PLAYER_TYEP.Hit.ToString()))
            {
                SetActionState((int)ACTION_FATHE_TYEP.Idle);
            }
        }
    }

    void SetActionState(int nState)
    {
        int preState = GetActionState();
        // A repeated state returns early, so sounds and the cooldown fire only on a real change.
        if (preState == nState)
            return;

        if (nState!= (int)ACTION_FATHE_TYEP.Walk)
        {
            m_pAIPath.canMove = false;
            if (preState == (int)ACTION_FATHE_TYEP.Walk)
            {
                m_fMoveCD = 1f;
            }
        }
        else
        {
            m_pAIPath.canMove = true;
        }

        if (nState== (int)ACTION_FATHE_TYEP.Hit)
        {
            HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/p03_b_02");
        }
        if(nState == (int)ACTION_FATHE_TYEP.Die)
        {
            HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/dead");
        }

        m_pAnimator.SetInteger("ActionState" , nState);
    }
    int GetActionState()
    {
        return m_pAnimator.GetInteger("ActionState");
    }
}
