/*
 * Caches the sibling AudioSource on wake so Play can start it later.
 */
using UnityEngine;

public class Audio : MonoBehaviour 
{
	AudioSource aud;

	void Awake()
	{
		aud = GetComponent<AudioSource>();
	}

	public void Play()
	{
		aud.Play();
	}
}
