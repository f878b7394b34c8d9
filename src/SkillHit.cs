/*
 * Area skill that, after a wait, damages enemies inside a sphere in repeated rounds. Start reads
 * the wait, radius, round count, trigger time and keep time from the skill's config at its current
 * effect level. Within a round, once fTriggerTime has passed, each frame overlaps the sphere and
 * hurts every Enemy-tagged collider not yet hit that round. When fTriggerTime + fKeepTime has
 * passed, the round ends: the hit list clears and the round count drops by one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillHit : MonoBehaviour
{
    float m_fRadius = 1;
    /// <summary>
    /// Rounds left; Update does no more damage once this reaches 0.
    /// </summary>
    int m_nTriggerCount = 1;
    public int m_nSkillID;

    float m_fWatiTime = 0;//准备时间
    float m_fTriggerTime;//触发时间间隔
    float m_fKeepTime;//持续时间
    float m_fTime = 0;
    /// <summary>
    /// Enemies hit in the current round, so one enemy takes damage at most once per round however
    /// long it stays inside.
    /// </summary>
    List<Transform> m_vHitEnemy;

    SkillData m_tSkillData;
    // Start is called before the first frame update
    void Start()
    {
        m_vHitEnemy = new List<Transform>();

        m_tSkillData = HippieManager.Instance.m_pConfigManage.GetSkillData(m_nSkillID, HippieManager.Instance.GetEffectLv(m_nSkillID));

        m_fWatiTime = m_tSkillData.fWatiTime;
        m_fRadius = m_tSkillData.fRadius;
        m_nTriggerCount = m_tSkillData.nTriggerCount;

        m_fTriggerTime = m_tSkillData.fTriggerTime;
        m_fKeepTime = m_tSkillData.fKeepTime;
    }

    // Update is called once per frame
    void Update()
    {
        // No damage and no round timing happen until the wait has run out.
        if (m_fWatiTime > 0)
        {
            m_fWatiTime -= Time.deltaTime;
            return;
        } 

        //计算持续时间
        if (m_nTriggerCount > 0)
        {
            m_fTime += Time.deltaTime;
            // With fTriggerTime 0.5 and fKeepTime 1, enemies entering between 0.5 and 1.5 seconds
            // into a round are each hit once.
            if (m_fTime>  m_fTriggerTime)
            {
                Collider[] hitColliders = Physics.OverlapSphere(transform.position, m_fRadius);
                for (int i = 0; i < hitColliders.Length; ++i)
                {
                    if(hitColliders[i].tag == "Enemy")
                    {
                        bool bHit = true;
                        for (int n = 0; n < m_vHitEnemy.Count; n++)
                        {
                            if(hitColliders[i].transform == m_vHitEnemy[n])
                            {
                                bHit = false;
                                break;
                            }
                        }

                        if (bHit)
                        { 
                            // S3 passes buff 1 and S2 passes buff 2; any other skill passes 0.
                            int buffID = 0;

                            if(m_tSkillData.nID == (int)EFFECT_TYEP.S3)
                                buffID = 1;
                            else if(m_tSkillData.nID == (int)EFFECT_TYEP.S2)
                                buffID = 2;

                            // nHurt comes from the config at the current effect level, with no
                            // further scaling here.
                            hitColliders[i].GetComponent<Enemy>().OnTakeHurt(m_tSkillData.nHurt, buffID);

                            m_vHitEnemy.Add(hitColliders[i].transform);
                        }
                    }
                }

                // The same example: past 1.5 seconds the round resets, so the same enemies can be
                // hit again in the next round.
                if (m_fTime > m_fTriggerTime + m_fKeepTime)
                {
                    m_fTime = 0;
                    m_nTriggerCount--;
                    m_vHitEnemy.Clear();
                }
            }
        }
    }
}
