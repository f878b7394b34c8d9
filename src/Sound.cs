/*
 * Single audio player for one Sound prefab instance. Play loads a clip from Resources and starts
 * it, and a one-shot schedules its own destruction after 5 seconds. On destruction it reports to
 * SoundManager, which drops it from its effect list.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    AudioSource m_pSoundPlay;

    void Awake()
    {
        m_pSoundPlay = transform.GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Play(string str, bool bLoop = false)
    {
        m_pSoundPlay.clip = Resources.Load<AudioClip>(str);
        m_pSoundPlay.Play();

        // Loop is set after Play; a looping sound is never auto-destroyed here.
        m_pSoundPlay.loop = bLoop;

        if(!bLoop)
            Destroy(gameObject, 5);
    }

    private void OnDestroy()
    {
        // Unity's null checks skip the call when the manager is already gone.
        if(gameObject && HippieManager.Instance)
        {
            HippieManager.Instance.m_pSoundManager.StopSoundEffect(gameObject);
        }
    }

    public void SetVolume(float fVolume)
    {
        m_pSoundPlay.volume = fVolume;
    }

    public void StopSound()
    {
        if (m_pSoundPlay)
            m_pSoundPlay.Stop();
    }
}
