/*
 * Passes every enemy-tagged trigger contact to the player's OnHitEnemy, which decides whether it
 * deals damage. The player is found by its tag in Start, which replaces any inspector value.
 */
using UnityEngine;

public class PSPZ : MonoBehaviour
{
    public Transform m_pPlayer;
    // Use this for initialization
    void Start()
    {
        m_pPlayer = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnTriggerEnter(Collider collider)//技能碰撞检测
    {
        if (collider.tag == "Enemy")
        {
            Debug.Log("HurEnemy");
            m_pPlayer.GetComponent<Player>().OnHitEnemy(collider.transform);
        }
    }
    /// <summary>
    /// Stay events repeat on each physics step; the player's per-window hit list keeps these from
    /// stacking damage.
    /// </summary>
    void OnTriggerStay(Collider collider)//技能碰撞检测
    {
        if (collider.tag == "Enemy")
        {
            Debug.Log("HurEnemy");
            m_pPlayer.GetComponent<Player>().OnHitEnemy(collider.transform);
        }
    }
    void OnTriggerExit(Collider collider)//技能碰撞检测
    {
    }
}
