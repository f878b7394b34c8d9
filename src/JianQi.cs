/*
 * Implements a short-lived damaging object. Any collider tagged Enemy that enters or stays in its
 * trigger takes half the player's attack, at most once per enemy between clears. The hit list is
 * emptied every 0.1 seconds, so an enemy that stays inside is hit again and again until the object
 * destroys itself after 2 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
public class JianQi : MonoBehaviour
{
    private List<Transform> m_vHitEnemyList;
    private Transform m_pPlayer;
    private float m_fTime = 0.0f;
    // Use this for initialization
    void Start()
    {
        m_vHitEnemyList = new List<Transform>();
        m_pPlayer = GameObject.FindGameObjectWithTag("Player").transform;
        Destroy(gameObject, 2.0f);
    }

    // Update is called once per frame
    void Update()
    {
        m_fTime += Time.deltaTime;
        // The timer resets to zero instead of subtracting 0.1, so at 60 frames per second the list
        // is cleared about every seventh frame.
        if(m_fTime > 0.1f)
        {
            m_fTime = 0.0f;

            OnClearHitEnemy();
        }
    }
    void OnTriggerEnter(Collider collider)//技能碰撞检测
    {
        if (collider.tag == "Enemy")
        {
            OnHitEnemy(collider.transform);
        }
    }
    void OnTriggerStay(Collider collider)//技能碰撞检测
    {
        if (collider.tag == "Enemy")
        {
            OnHitEnemy(collider.transform);
        }
    }
    void OnTriggerExit(Collider collider)//技能碰撞检测
    {
    }
    public void OnClearHitEnemy()
    {
        m_vHitEnemyList.Clear();
    }
    public void OnHitEnemy(Transform pEnemy)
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
            // Integer division, so an attack of 15 deals 7.
            pEnemy.GetComponent<Enemy>().OnTakeHurt(m_pPlayer.GetComponent<Player>().m_tEnemyData.nAttack / 2, 0);
            m_vHitEnemyList.Add(pEnemy);
        }
    }
}
