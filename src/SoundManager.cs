/*
 * Static audio helpers that act on every AudioSource found in the scene or on one given source.
 * GameSceneManager pairs PauseAllSound with PauseGame and PlayAllSound with ContinueGame, but
 * resuming brings back only long clips.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour
{
	public static void PauseAllSound()
	{
        // FindObjectsOfType returns only active objects, so sources on inactive objects are left
        // as they are.
        AudioSource[] audios = FindObjectsOfType( typeof(AudioSource) ) as AudioSource[];
        
        foreach( AudioSource audio in audios)
        {                        
            audio.Pause ();
        }		
	}
	
	public static void PlayAllSound()
	{
        // The search is repeated here, so sources created since the pause are included too.
        AudioSource[] audios = FindObjectsOfType( typeof(AudioSource) ) as AudioSource[];
        
        foreach( AudioSource audio in audios)
        {        
			// Only paused clips longer than five seconds are resumed, so short effects that
			// were paused stay silent.
			if (audio.clip && audio.clip.length > 5.0f)
			{
            	audio.UnPause ();
			}
        }		
	}
	
	public static void PlaySound (AudioSource audio)
	{
		// Play starts the clip from its beginning; UnPause resumes from where it stopped.
		audio.Play();
	}
	
	public static void VolumeChange (AudioSource audio, float vol)
	{
		audio.volume = vol;
	}
	
	public static void VolumeMute (AudioSource audio, bool yn)
	{
		audio.mute = yn;
	}
}
