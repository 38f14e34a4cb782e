//An Attempt to make a simple audio manager
using UnityEngine;

public class AudioManager : MonoBehaviour
{

	public AudioSource SoundManagerGameObject ;
	public AudioSource MusicManagerGameObject ;

	public AudioClip Click ;
	public AudioClip Win ;
	public AudioClip Lose ;
	public AudioClip popUpSound ;
    public AudioClip TaskSound;

    void Start () {

    }

	//all audio using SOUNDMANAGER are called like this
	public void PlaySound (AudioClip ac)
	{
		//all sounds called in the game are used from here
		if (ac != null) {
		// Null clips are skipped; PlayOneShot lets several clips overlap on the one
		// SoundManagerGameObject source.
		SoundManagerGameObject.PlayOneShot (ac);
		}
	}
}
