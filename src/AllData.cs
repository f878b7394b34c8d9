/*
 * Plain data types for a game: string-keyed tables of text and weapon entries, records for items,
 * enemies, levels, skills and saved weapons, and enums whose integer values name animation states
 * and effect kinds. They hold values only and carry no logic, so lookup and ordering rules belong
 * to the code that fills them.
 */
using System.Collections.Generic;

/// <summary>
/// Both maps are null in a default AllData, because nothing creates a struct's reference fields
/// until code assigns them.
/// </summary>
public struct AllData
{
    //字符数据
    public Dictionary<string, StringData> StringDataMap;
    //武器数据
    public Dictionary<string, WeaponData> WeaponDataMap;
}

public enum HURE_STATE
{
    Node = 0,
    Frozen,    //冰冻
    BlackHole  //黑洞
}

public struct OneItemData
{
    public int nId;
    public string strName;
    public string strDes;
    public int nClass;
    public int nLv;
    public string strIcon;
}

/// <summary>
/// Values 0 to 4 and 21 line up with ACTION_STATE_TYEP, so a cast between the two keeps the same
/// state; 11 to 14 have no counterpart there.
/// </summary>
public enum ACTION_PLAYER_TYEP
{
    I1 = 0,
    R1 = 1,
    Hit = 2,
    G1 = 3,
    Die = 4,
    A1 = 11,
    A2 = 12,
    A3 = 13,
    A4 = 14,
    S1 = 21,
}

/// <summary>
/// The hero's states by their Animator "ActionState" values, shared with ACTION_PLAYER_TYEP.
/// </summary>
public enum ACTION_STATE_TYEP
{
    idle = 0,
    walk = 1,
    hit = 2,
    attack_out = 3,
    dead = 4,
    casting = 21,
}

/// <summary>
/// The companion's states by the same Animator "ActionState" values.
/// </summary>
public enum ACTION_FATHE_TYEP
{
    /// <summary>
    /// Value 3 is skipped, so these four numbers match the hero enums at 0, 1, 2 and 4.
    /// </summary>
    Idle = 0,
    Walk = 1,
    Hit = 2,
    Die = 4,
}

public enum ACTION_TYEP
{
    idle = 0,
    casting = 1,//跳1
    archattack = 2,//观察2
    attackdoble = 3,
    attack02 = 4,//攻击
    attack01 = 5,
    blocking = 6,
    die02 = 7,
    getup = 8,
    die01 = 9,
    jump = 10,
    hit = 11,
    crouch = 12,
    salute = 13,
    idlebreak02 = 14,
    idlebreak01 = 15,
    run = 16,
    walk = 17,
}

/// <summary>
/// S2 is 0 while the other skill entries are 14, 15 and 19, so the members are not declared in
/// value order.
/// </summary>
public enum EFFECT_TYEP
{
    S1 = 19,//普攻
    S2 = 0,//技能1
    S3 = 14,//技能2
    S4 = 15,

    Attack = 101,//攻击力提高
    HP = 201,//生命力提高
    Defense = 301,//防御提高
    Dodge = 402,//闪避率提高
    Cause = 502,//伤害提高
    Sucking = 602,//吸血回复
    Crit_p = 702,//暴击概率提高
    CritAttack_p = 802,//爆击附伤
    A1_p = 1102,//切换武器1附加
    A2_p = 1202,//切换武器2附加
    A3_p = 1302,//切换武器3附加
    A4_p = 1402,//切换武器4附加
}

[System.Serializable]
public struct EffectData
{
    private int nId;
    private int nLv;
}

[System.Serializable]
public struct SaveWeaponData
{
    public int nId;
    public double nTime;
}

public struct EnemyData
{
    public int nHP;              //血量
    public int nLv;              //等级
    public int nAttack;          //攻击力   0,弓箭，1近战回复，2，加敌人
    public float fSpeed;          //移动速度
    public float fAttackCD;       //攻击间隔
    public float fVision;         //视野
    public float fAttackRange;   //攻击距离
}

public struct LevelData
{
    public bool bNew;
    public string strUId;
    public int nId;
    public int nCurCout;
    public int nKillCout;
    public int nNeedCout;
    public int nGold;
    public int nHeroSkillID1;
    public int nHeroSkillID2;
    public int nCurHP;
    public int nUpgradeCount;
    /// <summary>
    /// A List is a reference type, so every copy of a LevelData shares this one list, and a change
    /// made through one copy shows in the others.
    /// </summary>
    public List<int> vEFFECTLV;
}

[System.Serializable]
public struct SkillData
{
    public int nID;
    public string strName;
    public string strDes;
    public int nLv;
    public float fCD;
    public int nHurt;
    public int nTime;
    public float fWatiTime;
    public float fRadius;
    public int nTriggerCount;     // 触发次数
    public float fTriggerTime;    // 触发时间间隔
    public float fKeepTime;       //持续时间
    public string strIcon;
}

[System.Serializable]
public struct StringData
{
    public string strKey;
    public List<string> vContent;
}

public struct WeaponData
{
    public int nId;
    public int nIconId;
    public int nValue;
}
