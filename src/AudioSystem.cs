/*
 * Holds six sound clips and plays them on the AudioSource attached to the same object. Each Play
 * method swaps the source's clip and restarts it, so a new sound cuts off whatever was playing.
 */
using UnityEngine;

public class AudioSystem : MonoBehaviour {
    public AudioClip MenuAudio;
    public AudioClip AcceptAudio;
    public AudioClip PersidentAudio;
    public AudioClip ShowItemAudio;
    public AudioClip FailedAudio;
    public AudioClip VehicleAudio;

    AudioSource audioSource;

    // Use this for initialization
    void Start () {
        // The source is fetched only here, so the Play methods need Start to have run first.
        audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PlayMenuAudio() {
        audioSource.clip = MenuAudio;
        audioSource.Play();
    }

    public void PlayAcceptAudio() {
        audioSource.clip = AcceptAudio;
        audioSource.Play();
    }

    public void PlayPersidentAudio() {
        audioSource.clip = PersidentAudio;
        audioSource.Play();
    }

    public void PlayShowItemAudio() {
        audioSource.clip = ShowItemAudio;
        audioSource.Play();
    }

    public void PlayFailedAudio() {
        audioSource.clip = FailedAudio;
        audioSource.Play();
    }

    public void PlayVehicleAudio() {
        audioSource.clip = VehicleAudio;
        audioSource.Play();
    }
}
