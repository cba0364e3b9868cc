using UnityEngine;

/// <summary>
/// Plays each sound effect once on the AudioSource beside it.
/// </summary>
public class SoundEffectManager : MonoBehaviour
{
    static SoundEffectManager instance;

    public static void PlaySoundEffect(AudioClip audioClip)
    {
        if(instance == null)
        {
            instance = FindObjectOfType<SoundEffectManager>();
        }

        instance.GetComponent<AudioSource>().PlayOneShot(audioClip);
    }
}
