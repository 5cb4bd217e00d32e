/*
 * When the object starts, plays the clip set on it once through AudioManager, using its delay,
 * loop, volume and pitch.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {
	public AudioClip audioClip;
	public bool loop = false;
	public float delay=0;
	public float volume = 1.0f;
	public float pitch = 1.0f;
	// Use this for initialization
	void Start () {
        AudioManager.Instance.PlayEffect(audioClip, delay, loop, volume, pitch);	
	}
}
