/*
 * Drives the player character. Keyboard, joystick and touch input are turned each frame into an
 * integer action state held in the Animator's ActionState parameter, and the class reacts to that
 * state with movement, sounds and damage windows. Melee contacts arrive through OnHitEnemy from
 * trigger objects, count only while SetOpneDamage has opened a window, and land once per enemy per
 * window. The equipped skill is picked by UpdateSkillID and fired by an animation event that calls
 * OnCasting. Incoming damage goes through OnTakeHurt, which can lead to OnDead and later
 * OnResurrection; current HP is kept in HippieManager's level data, not on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
/// <summary>
/// 技能控制器
/// </summary>
public class Player : MonoBehaviour
{  
    /// <summary>
    /// Skill effect prefabs indexed by Index; Deploy falls back to slot 0 when Index is outside
    /// this array.
    /// </summary>
    public GameObject[] Skills;
    /// <summary>
    /// Set 3 units ahead in OnCasting; Aim and TouchMove overwrite it from a raycast.
    /// </summary>
    private Vector3 positionLook;          // Where the skill will be placed or shoot     
    /// <summary>
    /// Shown while a damage window is open or while casting, and hidden when SetOpneDamage(0)
    /// closes the window.
    /// </summary>
    public GameObject m_pTW;
    /// <summary>
    /// Cooldown overlay: an Image whose fillAmount and child Text show the remaining cooldown;
    /// hidden at zero.
    /// </summary>
    public GameObject m_pCD;
    private SkillData m_tCurSkillData;
    /// <summary>
    /// Overwritten in UpdateSkillID from the level data's first hero skill id, so the inspector
    /// value matters only until Start.
    /// </summary>
    public int Index = 8;                   
    private Rigidbody m_pRigid;
    private Animator m_pAnimator;
    private float fSpeed = 4f;
    /// <summary>
    /// Set to 1 by TouchMove when a valid ground point was hit, reset to 0 by OnCasting and at the
    /// start of TouchMove.
    /// </summary>
    private int m_nTouchAttackState = 0;
    public bool m_bDead = false;
    public int m_nID = 0;
    private float m_fChatTime = 0;
    private float m_fCDTime = 0;
    /// <summary>
    /// Set to 5 seconds on resurrection; OnTakeHurt ignores damage while it is above zero. Update
    /// counts it down and it may end slightly below zero.
    /// </summary>
    private float m_fImmuneTime = 0;//无敌时间
    /// <summary>
    /// Queued combo step. It holds an ACTION_PLAYER_TYEP value that is compared directly with the
    /// Animator's ActionState, so both enums share one integer space; 0 means nothing is queued.
    /// </summary>
    private int m_nHitCount = 0;//攻击的段数
    /// <summary>
    /// True only between SetOpneDamage(1) and SetOpneDamage(0); OnHitEnemy ignores contacts
    /// otherwise.
    /// </summary>
    private bool m_bOpneDamage = false;
    /// <summary>
    /// Held while the joystick is dragged; Update treats it like a held movement key.
    /// </summary>
    private bool m_bMove = false;
    /// <summary>
    /// Touch button flags. A and B act as one-shot presses that Update clears when it reads them; C
    /// stays set until OnJoysticTouchCEnd.
    /// </summary>
    private bool m_bTouchA = false;
    private bool m_bTouchB = false;
    private bool m_bTouchC = false;
    /// <summary>
    /// Sound objects started for the current action; SetActionState destroys them on every state
    /// change so one state's sound does not carry over into the next.
    /// </summary>
    private List<GameObject> m_vSound;
    /// <summary>
    /// Enemies already damaged in the current damage window; cleared each time the window opens or
    /// closes.
    /// </summary>
    private List<Transform> m_vHitEnemyList;
    /// <summary>
    /// Kept so OnDestroy can remove exactly the delegate registered in Awake.
    /// </summary>
    private UEventListener.EventListenerDelegate m_pEVent_UI_UpdateSkillID;
    private HP m_pHP;
    /// <summary>
    /// Holds the player's max HP and attack, refreshed by UpdateSkillID from effect values.
    /// </summary>
    public EnemyData m_tEnemyData;
    /// <summary>
    /// Registers in Awake so the listener exists before Start dispatches the same event.
    /// </summary>
    private void Awake()
    {
        m_vSound = new List<GameObject>();
        m_pEVent_UI_UpdateSkillID = ObjectEventDispatcher.dispatcher.addEventListener("UI_UpdateSkillID", UpdateSkillID);
    }
    void OnDestroy()
    {
        ObjectEventDispatcher.dispatcher.removeEventListener("UI_UpdateSkillID", m_pEVent_UI_UpdateSkillID);
    }
    // Use this for initialization
    void Start ()
    {
        // The defaults of 1000 HP and 10 attack are replaced a few lines below by UpdateSkillID.
        m_tEnemyData = new EnemyData();
        m_tEnemyData.nHP = 1000;
        m_tEnemyData.nAttack = 10;
        m_pHP = GameObject.Find("Canvas").transform.Find("FatheUI").Find("Hero").GetComponent<HP>();
        m_vHitEnemyList = new List<Transform>();
        m_pRigid = transform.GetComponent<Rigidbody>();
        m_pAnimator = transform.GetComponent<Animator>();
        // Adds an event 0.4 seconds into the clip named after the casting state, so OnCasting
        // fires partway through the cast animation rather than when input is read.
        AddActionEvent(ACTION_TYEP.casting.ToString(), 0.4f);
        m_fChatTime = 10 * (m_nID-1);
        // Loads skill and stats directly, then broadcasts the event so other listeners refresh as
        // well.
        UpdateSkillID(null);
        ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent("UI_UpdateSkillID", null), this);
    }
    /// <summary>
    /// Index becomes the first hero skill id, the skill data is looked up for that id at its
    /// current effect level, and max HP and attack are read as effect values. Runs on Start, on
    /// resurrection and whenever UI_UpdateSkillID is dispatched.
    /// </summary>
    private void UpdateSkillID(UEvent e)
    {
        Index = HippieManager.Instance.m_tLevelData.nHeroSkillID1;          
        m_tCurSkillData = HippieManager.Instance.m_pConfigManage.GetSkillData(Index, HippieManager.Instance.GetEffectLv(Index));
        m_tEnemyData.nHP = HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.HP);
        m_tEnemyData.nAttack = HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.Attack);
    }
    /// <summary>
    /// Every clip whose name equals strName gets an event that calls OnCasting at fTime seconds,
    /// with the clip name as its argument; if no clip matches, nothing is added.
    /// </summary>
    void AddActionEvent(string strName, float fTime)
    {
        foreach (AnimationClip clip in m_pAnimator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == strName)
            {
                AnimationEvent evt = new AnimationEvent();
                evt.functionName = "OnCasting";
                evt.time = fTime;
                evt.stringParameter = clip.name;
                clip.AddEvent(evt);
            }
        }
    }

    /// <summary>
    /// Called by the animation event. It aims 3 units straight ahead, restarts the cooldown from
    /// the skill's fCD and spawns the effect, so the cooldown begins when the cast reaches 0.4
    /// seconds, not when the key is pressed.
    /// </summary>
    public void OnCasting(string ss)
    {
        Debug.Log(ss);
        m_nTouchAttackState = 0;
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Skill2");
        positionLook = transform.position + transform.forward *3;
        m_fCDTime = m_tCurSkillData.fCD;
        Deploy();
    }
    // Update is called once per frame
    void Update ()
    {
        // A dead player ignores all input until OnResurrection clears the flag.
        if(m_bDead)
        {
            return;
        }
        if (HippieManager.Instance.m_bPause)//暂停不处理按键等
        {
            SetActionState((int)ACTION_STATE_TYEP.idle);
            return;
        }
        // Clamping at zero lets the cast check (m_fCDTime <= 0) pass and makes UpdateCDUI hide the
        // overlay on that frame.
        if(m_fCDTime > 0)
        {
            m_fCDTime -= Time.deltaTime;
            if(m_fCDTime < 0)
            {
                m_fCDTime = 0;
            }
            UpdateCDUI();
        }
        if(m_fImmuneTime > 0)
        {
            m_fImmuneTime -= Time.deltaTime;
        }
        // Runs before the state is read, so a finished one-shot animation has already returned to
        // idle this frame.
        CheckActionComplete();
        AnimatorStateInfo animatorInfo = m_pAnimator.GetCurrentAnimatorStateInfo(0);
        var ActionState = GetActionState();
        // Casting and charging lock out all input until the state changes. The charge moves
        // forward at twice walk speed, 8 units per second with fSpeed at 4.
        if (ActionState == (int)ACTION_STATE_TYEP.casting || ActionState == (int)ACTION_STATE_TYEP.attack_out)
        {
            if(ActionState == (int)ACTION_STATE_TYEP.attack_out)
            {
                m_pRigid.MovePosition(this.transform.position + this.transform.forward * fSpeed * Time.deltaTime* 2.0f); 
            }
            return;
        }
        bool bAttack = false;
        int Skill = 0;
         
        bool bMove = false;
        // Only one key is used per frame, checked in the order W, S, A, D. Each sets an absolute
        // yaw (0, 180, -90, 90) rather than turning relative to the current facing.
        if (Input.GetKey(KeyCode.W))
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
            bMove = true;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
            bMove = true;
        }
        else if (Input.GetKey(KeyCode.A))
        {
            transform.eulerAngles = new Vector3(0, -90, 0);
            bMove = true;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            transform.eulerAngles = new Vector3(0, 90, 0);
            bMove = true;
        }

        // J or touch A queues the next combo step. From idle, walk, hit or dead it starts at A1.
        // During A1 to A3 the next step is queued only between 20% and 100% of the clip, and
        // during A4 it wraps to A1 only after 80%; presses outside those windows leave the queue
        // unchanged.
        if (Input.GetKeyDown(KeyCode.J) || m_bTouchA)//攻击
        {
            m_bTouchA = false;
            if(ActionState == (int)ACTION_STATE_TYEP.idle || ActionState == (int)ACTION_STATE_TYEP.walk || ActionState == (int)ACTION_STATE_TYEP.hit || ActionState == (int)ACTION_STATE_TYEP.dead)
            {
                m_nHitCount = (int)ACTION_PLAYER_TYEP.A1;
            }
            else if (animatorInfo.IsName(ACTION_PLAYER_TYEP.A1.ToString()))
            {
                if(animatorInfo.normalizedTime < 1.0f && animatorInfo.normalizedTime > 0.2f)
                {
                    m_nHitCount = (int)ACTION_PLAYER_TYEP.A2;
                }
            }
            else if (animatorInfo.IsName(ACTION_PLAYER_TYEP.A2.ToString()))
            {
                if (animatorInfo.normalizedTime < 1.0f && animatorInfo.normalizedTime > 0.2f)
                {
                    m_nHitCount = (int)ACTION_PLAYER_TYEP.A3;
                }
            }
            else if (animatorInfo.IsName(ACTION_PLAYER_TYEP.A3.ToString()))
            {
                if (animatorInfo.normalizedTime < 1.0f && animatorInfo.normalizedTime > 0.2f)
                {
                    m_nHitCount = (int)ACTION_PLAYER_TYEP.A4;
                }
            }
            else if (animatorInfo.IsName(ACTION_PLAYER_TYEP.A4.ToString()))
            {
                if (animatorInfo.normalizedTime < 1.0f && animatorInfo.normalizedTime > 0.8f)
                {
                    m_nHitCount = (int)ACTION_PLAYER_TYEP.A1;
                }
            }
            
        }
        // U or touch B requests the charge, which wins over every other action below.
        if (Input.GetKeyDown(KeyCode.U) || m_bTouchB)//冲锋
        {
            m_bTouchB = false;
            bAttack = true;
        }
        // The cast is allowed only with no cooldown left. Touch C is not cleared here, so holding
        // it retries each frame until the cooldown ends.
        if (Input.GetKeyDown(KeyCode.I) || m_bTouchC)//引燃
        {
            if (m_fCDTime <= 0)
            {
                Skill = (int)ACTION_STATE_TYEP.casting;
            }
        }
        // Priority order is charge, then skill, then queued combo, then movement, then idle.
        // Starting a charge or a cast drops any queued combo step.
        if (bAttack)
        {
            m_nHitCount = 0;
            SetActionState((int)ACTION_STATE_TYEP.attack_out);
        }
        else if(Skill > 0)
        {
            m_nHitCount = 0;
            SetActionState(Skill);
        }
        else if(m_nHitCount > 0)
        {
            // Only A1 is applied here; A2 to A4 stay queued until NextAction switches to them.
            // While any step is queued, the movement branch below is skipped.
            if(m_nHitCount != GetActionState())
            {
                if (m_nHitCount == (int)ACTION_PLAYER_TYEP.A1)
                {
                    SetActionState(m_nHitCount);
                }
            }
        }
        else if (bMove || m_bMove)
        {
            m_nHitCount = 0;
            m_pRigid.MovePosition(this.transform.position + this.transform.forward * fSpeed * Time.deltaTime);
            SetActionState((int)ACTION_STATE_TYEP.walk);
        }
        else if (ActionState != (int)ACTION_STATE_TYEP.hit)
        {
            // Idle is not forced while the hit state plays, so the flinch can finish;
            // CheckActionComplete ends it.
            SetActionState((int)ACTION_STATE_TYEP.idle);
        }
    }
    /// <summary>
    /// The fill is remaining over full cooldown, so 2.5 of 10 seconds gives 0.25. The format prints
    /// one decimal followed by S, as 2.5S.
    /// </summary>
    private void UpdateCDUI()
    {
        if(m_fCDTime > 0)
        {
            m_pCD.SetActive(true);
            m_pCD.GetComponent<Image>().fillAmount = m_fCDTime / m_tCurSkillData.fCD;
            m_pCD.transform.Find("Text").GetComponent<Text>().text = string.Format("{0:0.0S}", m_fCDTime);
        }
        else
        {
            m_pCD.SetActive(false);
        }
    }
    public void OnJoystickMoveEnd(ETCJoystick move)
    {
        m_bMove = false;
    }
    /// <summary>
    /// Faces the stick direction by looking at a point offset by the X value along world X and the
    /// Y value along world Z, at the player's own height. Actual movement happens in Update.
    /// </summary>
    public void OnJoystickMove(ETCJoystick move)
    {
        m_bMove = true;
        float joystickH = move.axisX.axisValue;
        float joystickV = move.axisY.axisValue;
        transform.LookAt(new Vector3(transform.position.x + joystickH, transform.position.y, transform.position.z + joystickV));
    }
    /// <summary>
    /// The touch callbacks only set or clear flags; Update acts on them on its next frame.
    /// </summary>
    public void OnJoysticTouchA()
    {
        m_bTouchA = true;
    }
    public void OnJoysticTouchAEnd()
    {
        m_bTouchA = false;
    }
    public void OnJoysticTouchB()
    {
        m_bTouchB = true;
    }
    public void OnJoysticTouchBEnd()
    {
        m_bTouchB = false;
    }
    public void OnJoysticTouchC()
    {
        m_bTouchC = true;
    }
    public void OnJoysticTouchCEnd()
    {
        m_bTouchC = false;
    }
    /// <summary>
    /// Spawns a Chat prefab under Canvas/EnemyHP, sets its m_fPosY to 150 and attaches it to this
    /// transform with the given text.
    /// </summary>
    private void ShowChat(string str)
    {
        Transform pCanvas = GameObject.Find("Canvas").transform.Find("EnemyHP");//找到加载Prefab的父对象
        GameObject pChat = GameObject.Instantiate(Resources.Load("Prefabs/Chat") as GameObject);//加载Prefab
        pChat.transform.SetParent(pCanvas, false);
        pChat.GetComponent<Chat>().m_fPosY = 150;
        pChat.GetComponent<Chat>().SetTage(transform, str);
    }
    /// <summary>
    /// Finds a living enemy by tag. Distances are dictionary keys, so of two enemies at exactly the
    /// same distance only the first is kept. With bNear the smallest distance wins; otherwise a
    /// random entry of the sorted list is taken. Returns null when no living enemy exists.
    /// </summary>
    private GameObject getAttackObj(bool bNear = true)
    {
        GameObject pAttackObj = null;        
        Dictionary<float, GameObject> list = new Dictionary<float, GameObject> { };
        GameObject[] pObjList = GameObject.FindGameObjectsWithTag("Enemy");
        List<float> vDis = new List<float> { };
        for (int i = 0; i < pObjList.Length; i++)
        {
            if(!pObjList[i].GetComponent<Enemy>().m_bDead)
            {
                float fDis = Vector3.Distance(pObjList[i].transform.localPosition, transform.localPosition);
                if (!list.ContainsKey(fDis))
                {
                    list.Add(fDis, pObjList[i].gameObject);
                    if(!vDis.Contains(fDis))
                    {
                        vDis.Add(fDis);
                    }
                }
            }            
        }
        if (vDis.Count != 0)
        {
            int index = 0;
            if (!bNear)
            {
                index = Random.Range(0, vDis.Count);
            }
            vDis.Sort();
            list.TryGetValue(vDis[index], out pAttackObj);
            Debug.Log(pAttackObj.name);
        }
        return pAttackObj;
    }
    /// <summary>
    /// With an FX_Position component, OnPosition places Skills[Index] at positionLook and
    /// OnDirection spawns it in front, facing forward; any other mode spawns nothing. Without the
    /// component the prefab is shot as a projectile.
    /// </summary>
    private void Deploy()
    {
        if (Index >= Skills.Length || Index < 0)
            Index = 0;

        MagicalFX.FX_Position fx_pos = Skills[Index].GetComponent<MagicalFX.FX_Position>();
        if (fx_pos)
        {
            if (fx_pos.Mode == MagicalFX.SpawnMode.OnPosition)
            {
                Place(Skills[Index]);
            }
            if (fx_pos.Mode == MagicalFX.SpawnMode.OnDirection)
            {
                PlaceDirection(Skills[Index]);
            }
        }
        else
        {
            Shoot(Skills[Index]);
        }
    }

    // Where the skill will be placed or shot, depending on the mouse position
    void Aim()
    {
        // Raycasts from the mouse up to 100 units; on a miss positionLook keeps its last value.
        // The turn keeps only yaw and moves halfway toward the target on each call.
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 100))
        {
            positionLook = hit.point;
        }
        Quaternion lookat = Quaternion.LookRotation((positionLook - transform.position).normalized);
        lookat.eulerAngles = new Vector3(0, lookat.eulerAngles.y, 0);
        transform.rotation = Quaternion.Lerp(transform.rotation, lookat, 0.5f);
    }

    /// <summary>
    /// Accepts only hits on colliders tagged Plane whose screen y is between 150 and 1000 pixels.
    /// It then sets state 1 and a target at the player's height, so later turns stay level.
    /// </summary>
    void TouchMove()
    {
        m_nTouchAttackState = 0;
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit, 100))
        {
            if (hit.collider.tag == "Plane")
            {
                Vector3 pp = Camera.main.WorldToScreenPoint(hit.point);

                if (pp.y > 150 && pp.y < 1000)
                {
                    m_nTouchAttackState = 1;
                    positionLook = hit.point;
                    positionLook.y = transform.position.y;
                }
            }
            
        }
    }

    void Shoot(GameObject skill)
    {
        // Spawns 1.5 units up and 2 units ahead, then points the object along the line from the
        // player's position, not the spawn point, toward positionLook.
        GameObject go = GameObject.Instantiate(skill, transform.position + Vector3.up * 1.5f + transform.forward * 2f, skill.transform.rotation);
        go.transform.forward = (positionLook - transform.position).normalized;
    }

    /// <summary>
    /// Uses positionLook directly, so the spot is wherever OnCasting, Aim or TouchMove last set it.
    /// </summary>
    void Place(GameObject skill)
    {
        GameObject.Instantiate(skill, positionLook, skill.transform.rotation);
    }


    /// <summary>
    /// Spawns one unit ahead and aligns the effect with the player's facing.
    /// </summary>
    void PlaceDirection(GameObject skill)
    {
        GameObject go = GameObject.Instantiate(skill, transform.position + transform.forward, skill.transform.rotation);
        MagicalFX.FX_Position temp_fx = go.GetComponent<MagicalFX.FX_Position>();
        if (temp_fx.Mode == MagicalFX.SpawnMode.OnDirection)
            temp_fx.transform.forward = transform.forward;
    }

    /// <summary>
    /// Checks run in order: dead players are ignored, then the hit sound plays even if the hit is
    /// then absorbed, then immunity, a dodge roll and the defense reduction are applied.
    /// </summary>
    public void OnTakeHurt(int fHurt)
    {
        if (m_bDead)
            return;
        HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/fast_weiss_imp_2");
        if (m_fImmuneTime > 0)//无敌时间免疫伤害
        {
            ShowText("免疫");
            return;
        }
        // The dodge value is a percent chance: 25 dodges about one hit in four.
        float nShanBi = HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.Dodge);
        if (Random.Range(0f, 100f) < nShanBi)
        {
            ShowText("闪避");
            return;
        }
        // Defense removes hurt*def/(def+100), truncated to an int. For example, 10 damage with
        // defense 50 loses 3 and deals 7, and defense 100 halves the damage.
        float nHuFei = HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.Defense);
        if (nHuFei > 0)
        {
            fHurt = fHurt - (int)(fHurt * nHuFei / (nHuFei + 100));
        }
        ShowText(fHurt.ToString());
        // Current HP lives in HippieManager's level data, so it is saved and shared with
        // resurrection.
        HippieManager.Instance.m_tLevelData.nCurHP -= fHurt;
        if (HippieManager.Instance.m_tLevelData.nCurHP <= 0)
        {
            HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/dead");
            OnDead();
        }
        else if(GetActionState() == (int)ACTION_STATE_TYEP.idle)
        {
            // The flinch interrupts only idle; attacks, walking and casting keep playing.
            SetActionState((int)ACTION_STATE_TYEP.hit);
        }
        m_pHP.SetHP(HippieManager.Instance.m_tLevelData.nCurHP, m_tEnemyData.nHP);
    }

    /// <summary>
    /// Clamps HP to 0, enters the dead state, shows the resurrection prompt and saves at once, so a
    /// reload finds the player dead.
    /// </summary>
    public void OnDead()
    {
        HippieManager.Instance.m_tLevelData.nCurHP = 0;
        SetActionState((int)ACTION_STATE_TYEP.dead);
        m_bDead = true;
        HippieManager.Instance.OnShowResurrection();
        HippieManager.Instance.m_SaveData.SaveJson();
    }

    /// <summary>
    /// With bRead true the loaded save data is used: current HP is kept, and a player with no HP
    /// goes straight back to OnDead. Otherwise the player revives at full max HP. Both paths
    /// refresh stats first and grant 5 seconds of immunity.
    /// </summary>
    public void OnResurrection(bool bRead = false)
    {
        (FindObjectOfType(typeof(Father)) as Father).OnResurrection();
        UpdateSkillID(null);
        m_fImmuneTime = 5.0f;
        if (bRead)
        {
            m_pHP.SetHP(HippieManager.Instance.m_tLevelData.nCurHP, m_tEnemyData.nHP);
            if (HippieManager.Instance.m_tLevelData.nCurHP <= 0)
            {
                OnDead();
            }
            else
            {
                m_bDead = false;
            }
        }
        else
        {
            HippieManager.Instance.m_tLevelData.nCurHP = m_tEnemyData.nHP;//满血复活
            m_pHP.SetHP(HippieManager.Instance.m_tLevelData.nCurHP, m_tEnemyData.nHP);
            m_bDead = false;
        }
        // Only a living player is moved to idle; OnDead has already set the dead state.
        if (!m_bDead)
            SetActionState((int)ACTION_STATE_TYEP.idle);
    }

    /// <summary>
    /// Shows floating combat text 100 pixels above the player's screen position. It scales to 1.1
    /// in 0.1 s while a separate 0.5 s tween lifts it 60 pixels, the sequence then waits 0.5 s,
    /// fades over 0.5 s and destroys the object, about 1.1 s in all.
    /// </summary>
    void ShowText(string strData)
    {
        Transform pCanvas = GameObject.Find("Canvas").transform;//找到加载Prefab的父对象
        GameObject pObjTest = Resources.Load("Prefabs/Text") as GameObject;
        GameObject pText = GameObject.Instantiate(pObjTest);//加载Prefab
        pText.AddComponent<Text>();
        pText.GetComponent<Text>().text = strData;
        pText.transform.SetParent(pCanvas, false);

        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        pos.y += 100;
        pText.transform.position = pos;

        Sequence seq = DOTween.Sequence();
        seq.Append(pText.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f));
        pText.transform.DOMoveY(pos.y + 60, 0.5f);
        seq.AppendInterval(0.5f);
        pText.GetComponent<Text>().color = new Color(1, 0, 0);
        seq.AppendCallback(delegate () {
            pText.GetComponent<Text>().DOFade(0, 0.5f).OnComplete(()=> {
                Object.Destroy(pText);
            });
        });
    }

    /// <summary>
    /// Returns if the state is unchanged. It closes the damage window for any state other than the
    /// four combo steps and casting, stops the previous state's sounds, starts the new state's
    /// sound and finally writes ActionState to the Animator.
    /// </summary>
    void SetActionState(int nState)
    {
        if (GetActionState() == nState)
            return;        
        if(nState != (int)ACTION_PLAYER_TYEP.A1 
            && nState != (int)ACTION_PLAYER_TYEP.A2 
            && nState != (int)ACTION_PLAYER_TYEP.A3 
            && nState != (int)ACTION_PLAYER_TYEP.A4
            && nState != (int)ACTION_STATE_TYEP.casting)
        {
            SetOpneDamage(0);
        }
        // The if skips entries whose objects were already destroyed elsewhere.
        for (int i = 0; i < m_vSound.Count; i++)
        {
            if (m_vSound[i])
            {
                Destroy(m_vSound[i]);
            }
        }
        m_vSound.Clear();
        if(nState == (int)ACTION_STATE_TYEP.idle) 
        {
            m_nHitCount = 0;
        }
        else if (nState == (int)ACTION_STATE_TYEP.walk)
        {
           
            // Walking is the only state that passes true, and its sound is tracked so the next
            // state change stops it.
            m_vSound.Add(HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/k_move_01", true));
        }
        else if(nState == (int)ACTION_STATE_TYEP.attack_out)//冲锋
        {
             m_vSound.Add(HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/p01_s15_WS"));
        }
        else if(nState == (int)ACTION_PLAYER_TYEP.A1)//攻击1
        {
            m_vSound.Add(HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/p03_attack_01"));
        }
        else if (nState == (int)ACTION_PLAYER_TYEP.A2)//攻击2
        {
            m_vSound.Add(HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/p03_attack_04"));
        }
        else if (nState == (int)ACTION_PLAYER_TYEP.A3)//攻击3
        {
            m_vSound.Add(HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/p03_attack_02"));
        }
        else if (nState == (int)ACTION_PLAYER_TYEP.A4)//攻击4
        {
            m_vSound.Add(HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/p03_attack_04"));
        }
        else if (nState == (int)ACTION_STATE_TYEP.casting)
        {
            // Casting shows m_pTW but leaves the damage window flag as it was.
            m_pTW.SetActive(true);
            m_vSound.Add(HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/p03_s02"));
        }
        else if (nState == (int)ACTION_STATE_TYEP.hit)
        {
            // The hit sound is not added to m_vSound, so later state changes do not destroy it.
            HippieManager.Instance.m_pSoundManager.PlaySoundEffect("Sound/Player/p03_b_02");
        }
        m_pAnimator.SetInteger("ActionState", nState);
    }
    /// <summary>
    /// The Animator parameter is the only record of the current action; every state check in this
    /// class reads it back from here.
    /// </summary>
    private int GetActionState()
    {
        return m_pAnimator.GetInteger("ActionState");
    }
    /// <summary>
    /// Returns to idle once a one-shot clip (A1 to A4, S1, G1 or Hit) has played past its end, with
    /// normalizedTime above 1, and drops any queued combo step. States not listed, such as casting
    /// and the charge, are not ended here.
    /// </summary>
    private void CheckActionComplete()
    {
        AnimatorStateInfo animatorInfo = m_pAnimator.GetCurrentAnimatorStateInfo(0);
        if (animatorInfo.normalizedTime > 1.0f)
        {
            if (animatorInfo.IsName(ACTION_PLAYER_TYEP.A1.ToString()) 
                || animatorInfo.IsName(ACTION_PLAYER_TYEP.A2.ToString())
                || animatorInfo.IsName(ACTION_PLAYER_TYEP.A3.ToString())
                || animatorInfo.IsName(ACTION_PLAYER_TYEP.S1.ToString())
                || animatorInfo.IsName(ACTION_PLAYER_TYEP.A4.ToString())
                || animatorInfo.IsName(ACTION_PLAYER_TYEP.G1.ToString())
                || animatorInfo.IsName(ACTION_PLAYER_TYEP.Hit.ToString()))
            {
                m_nHitCount = 0;
                SetActionState((int)ACTION_STATE_TYEP.idle);
            }
        }
    }
    /// <summary>
    /// Advances only when the queued step is above the current state, for example A2 queued during
    /// A1. The wrap back to A1 is a lower value, so Update applies that case instead.
    /// </summary>
    public void NextAction()
    {
        int nCurState = GetActionState();
        if (m_nHitCount > nCurState)
        {
            SetActionState(m_nHitCount);
        }
    }
    /// <summary>
    /// Scans the children of GameScene/Enemy and returns the nearest living one closer than 5
    /// units, or null.
    /// </summary>
    private Transform GetEnemy()//最邻近的
    {
        Transform selectEnemy = null;
        Transform pEnemy = GameObject.Find("GameScene").transform.Find("Enemy");
        float fMinDis = 5.0f;
        for(int i = 0;i < pEnemy.childCount;i++)
        {
            Transform pEnemytemp = pEnemy.GetChild(i);
            if(!pEnemytemp.GetComponent<Enemy>().m_bDead)
            {
                float fDis = Vector3.Distance(transform.position, pEnemytemp.position);
                if (fDis < fMinDis)
                {
                    fMinDis = fDis;
                    selectEnemy = pEnemytemp;
                }
            }            
        }
        return selectEnemy;
    }

    /// <summary>
    /// A value of 1 opens the damage window, shows m_pTW and snaps toward the nearest enemy within
    /// 5 units; any other value closes the window and hides m_pTW. Either way the hit list is
    /// cleared, so each window damages an enemy at most once.
    /// </summary>
    public void SetOpneDamage(int nOpen)
    {
        if (nOpen == 1)
        {
            m_bOpneDamage = true;
            m_pTW.SetActive(true);
            Transform pEnemy = GetEnemy();
            if (pEnemy)
            {
                float dis = Vector3.Distance(transform.position, pEnemy.position);
                // Beyond 2 units the player is moved to the enemy's position plus 2 units along
                // the current facing and then turned toward it; within 2 units the player only
                // turns.
                if (dis > 2.0f)
                {
                    transform.position = pEnemy.position - transform.forward * -2f;
                    // Only the yaw from LookAt is kept; pitch and roll stay as before, so the
                    // player does not tilt toward the enemy.
                    Vector3 tt = transform.eulerAngles;
                    transform.LookAt(pEnemy);
                    Vector3 t1 = transform.eulerAngles;
                    t1.x = tt.x;
                    t1.z = tt.z;
                    transform.eulerAngles = t1;
                }
                else
                {
                    Vector3 tt = transform.eulerAngles;
                    transform.LookAt(pEnemy);
                    Vector3 t1 = transform.eulerAngles;
                    t1.x = tt.x;
                    t1.z = tt.z;
                    transform.eulerAngles = t1;
                }
            }    
        }
        else
        {
            m_bOpneDamage = false;
            m_pTW.SetActive(false);
        }
        OnClearHitEnemy();
    }
    public void OnClearHitEnemy()
    {
        m_vHitEnemyList.Clear();
    }
    /// <summary>
    /// Ignored outside a damage window. Damage is built from attack in stages: a random roll, an
    /// optional cripple, the combo-step multiplier and an optional crit; lifesteal is then computed
    /// from the result.
    /// </summary>
    public void OnHitEnemy(Transform pEnemy)
    {
        if (m_bOpneDamage)
        {
            bool bSaveEnemy = false;
            for (int i = 0; i < m_vHitEnemyList.Count; i++)
            {
                if (m_vHitEnemyList[i] == pEnemy)
                {
                    bSaveEnemy = true;
                    break;
                }
            }
            if (!bSaveEnemy)
            {
                int nIndex = GetActionState();
                // Base damage is attack times a roll from 0.9 to 1.1, rounded up, so attack 10
                // gives 9 to 11.
                int nHurt = Mathf.CeilToInt(m_tEnemyData.nAttack * Random.Range(0.9f, 1.1f));
                float nZhiCanRand = Random.Range(0f, 100f);
                float nZhiCanShu = HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.Cause);
                // On a 3% roll the Cause value is applied as a percent multiplier and a floating
                // label is shown.
                if (nZhiCanShu > 0 && nZhiCanRand <= 3)
                {
                    ShowText("致残");
                    nHurt = Mathf.CeilToInt((nZhiCanShu / 100.0f) * nHurt);
                }
                // The current combo step scales damage by its own percent value; states outside A1
                // to A4 get no scaling. For example, 10 with an A2_p of 150 gives 15.
                if (nIndex == (int)ACTION_PLAYER_TYEP.A1)
                {
                    nHurt = Mathf.CeilToInt(HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.A1_p) / 100.0f * nHurt);
                }
                else if (nIndex == (int)ACTION_PLAYER_TYEP.A2)
                {
                    nHurt = Mathf.CeilToInt(HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.A2_p) / 100.0f * nHurt);
                }
                else if (nIndex == (int)ACTION_PLAYER_TYEP.A3)
                {
                    nHurt = Mathf.CeilToInt(HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.A3_p) / 100.0f * nHurt);
                }
                else if (nIndex == (int)ACTION_PLAYER_TYEP.A4)
                {
                    nHurt = Mathf.CeilToInt(HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.A4_p) / 100.0f * nHurt);
                }
                float nBaoJiRand = Random.Range(0f, 100f);
                float nBaoJiShu = HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.Crit_p);
                // Crit_p is the chance in percent and CritAttack_p the multiplier in percent, so
                // 15 with 200 becomes 30.
                if (nBaoJiRand < nBaoJiShu)//暴击
                {
                    nHurt = Mathf.CeilToInt(HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.CritAttack_p) / 100.0f * nHurt);
                }
                float nXueXi = HippieManager.Instance.GetEffectValue((int)EFFECT_TYEP.Sucking);
                // Heals that percent of the final damage, rounded up: 10% of 30 heals 3. The heal
                // is added to current HP and the new value is pushed to m_pHP.
                if (nXueXi > 0)
                {
                    int nXiXue = Mathf.CeilToInt((nXueXi / 100.0f) * nHurt);
                    HippieManager.Instance.m_tLevelData.nCurHP += nXiXue;
                    m_pHP.SetHP(HippieManager.Instance.m_tLevelData.nCurHP, m_tEnemyData.nHP);
                    ShowText("吸血" + nXiXue);
                }
                pEnemy.GetComponent<Enemy>().OnTakeHurt(nHurt, 0);
                // Recording the enemy blocks further damage to it until the window is cleared.
                m_vHitEnemyList.Add(pEnemy);        
            }
        }
    }
    /// <summary>
    /// Spawns the JianQi prefab under a new empty parent placed 2 units ahead and 1 up with the
    /// player's rotation. The parent is destroyed after 2 seconds, taking the child with it.
    /// </summary>
    public void OnJianQi()
    {
        GameObject pParent = new GameObject();
        Destroy(pParent, 2);
        GameObject go = Object.Instantiate(Resources.Load("Prefabs/Player/JianQi") as GameObject);
        go.transform.parent = pParent.transform;
        Vector3 pos = transform.position + transform.forward * 2;
        pos.y ++;
        pParent.transform.position = pos;
        pParent.transform.eulerAngles = transform.eulerAngles;
    }
}
