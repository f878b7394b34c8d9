/*
 * Plain class, not a component, that spawns Sound prefab instances under the scene object named
 * SoundParent, keeping a list of effects and one BGM object. Init must run first, since it creates
 * that list. With sound off, PlaySoundEffect returns null and existing effects are destroyed. With
 * music off, BGM still plays but at volume 0, and SetMusic switches between 0 and 0.5.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager
{
    bool m_bSound = true;
    bool m_bMusic = true;
    GameObject m_pBGM;
    List<GameObject> vSoundEffect;

    public void Init()
    {
        vSoundEffect = new List<GameObject>();
    }

    public GameObject PlaySoundEffect(string strSoundEffect, bool bLoop = false)
    {
        if (!m_bSound)
            return null;

        GameObject source = Resources.Load("Prefabs/Sound/Sound")  as GameObject;
        GameObject parent = GameObject.Find("SoundParent").gameObject;

        GameObject pInst = GameObject.Instantiate(source);
        // Grouped under SoundParent so effect objects collect in one place in the hierarchy.
        pInst.transform.parent = parent.transform;

        // Tracked so StopAllSoundEffect can destroy it; Sound.OnDestroy removes it again through
        // StopSoundEffect.
        vSoundEffect.Add(pInst);

        pInst.GetComponent<Sound>().Play(strSoundEffect, bLoop);

        return pInst;
    }

    public void PlayBGM(string strBGM, bool bLoop = true)
    {
        // Only one BGM object exists at a time; any previous one is destroyed first.
        StopBGM();

        GameObject source = Resources.Load("Prefabs/Sound/Sound") as GameObject;
        GameObject parent = GameObject.Find("SoundParent").gameObject;

        m_pBGM = GameObject.Instantiate(source);
        m_pBGM.transform.parent = parent.transform;

        m_pBGM.GetComponent<Sound>().Play(strBGM, bLoop);
        // 0.5 is the on level that SetMusic restores.
        m_pBGM.GetComponent<Sound>().SetVolume(0.5f);

        if (!m_bMusic)
            m_pBGM.GetComponent<Sound>().SetVolume(0);
    }

    public void StopAllSoundEffect()
    {
        for (int n = 0; n < vSoundEffect.Count; n++)
        {
            GameObject.Destroy(vSoundEffect[n]);
        }

        // Cleared after the loop, since Destroy leaves the list untouched.
        vSoundEffect.Clear();


    }

    public void StopSoundEffect(GameObject pObj)
    {
        for (int n = 0; n < vSoundEffect.Count; n++)
        {
            if(pObj == vSoundEffect[n])
            {
                // Removing inside the loop is harmless because break leaves it straight away.
                vSoundEffect.Remove(vSoundEffect[n]);
                GameObject.Destroy(pObj);
                break;
            }
        }
    }

    public void StopBGM()
    {
        // Unity's null check also skips a BGM object that is already destroyed.
        if (m_pBGM)
            GameObject.Destroy(m_pBGM);
    }

    public void StopAll()
    {
        StopAllSoundEffect();
        StopBGM();
    }

    public void SetSound(bool bON)
    {
        m_bSound = bON;

        if (!m_bSound)
        {
            StopAllSoundEffect();
        }
    }

    public void SetMusic(bool bON)
    {
        m_bMusic = bON;

        if (m_pBGM)
        {
            if (!m_bMusic)
                m_pBGM.GetComponent<Sound>().SetVolume(0);
            else
                m_pBGM.GetComponent<Sound>().SetVolume(0.5f);
        }
    }
}
