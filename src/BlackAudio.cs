/*
 * Plays the coin, deal and end clips through the object's single AudioSource, so each new clip
 * cuts off the one before it. Update re-applies the saved audio switch as mute on every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class BlackAudio : Singleton<BlackAudio>
{

    [SerializeField] AudioClip CoinAudio;       // 投币
    [SerializeField] AudioClip FapaiAudio;     // 发牌
    [SerializeField] AudioClip EndAudio;		// 结束

    AudioSource audioSource;

    void Start()
    {
        // This must run before any Play call, or audioSource is still null.
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        audioSource.mute = !SaveFileIndex.GetInstance()._isAudioOn;
    }

    void PlayVeryAudio(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }


    public void PlayCoinAudio()
    {
        PlayVeryAudio(CoinAudio);
    }

    public void PlayFapaiAudio()
    {
        PlayVeryAudio(FapaiAudio);
    }

    public void PlayEndAudio()
    {
        PlayVeryAudio(EndAudio);
    }

}
