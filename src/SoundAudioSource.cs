/*
 * Applies the global music and sound on/off settings to this object's AudioSource. Music sources
 * use maxVolume and start playing in Start, while sound sources use half of maxVolume. Start sets
 * the volume once and subscribes to the matching Global change event, and OnDestroy removes both
 * handlers.
 */
using UnityEngine;

public class SoundAudioSource : MonoBehaviour
{

    AudioSource audio;

    public bool Music;
    public float maxVolume = 1.0f;

    // Use this for initialization
    void Start()
    {
        audio = this.gameObject.GetComponent<AudioSource>();
        audio.volume = 0.0f;
        UpdateAudio();
        if (Music)
        {
            Global.ChangeMusicVolume += UpdateMusic;
        }
        else
        {
            Global.ChangeSoundVolume += UpdateSound;
        }
        if (Music)
        {
            audio.Play();
        }
    }

    void OnDestroy()
    {
        // Only one handler was added in Start, and removing a delegate that is not subscribed
        // leaves a C# event unchanged.
        Global.ChangeMusicVolume -= UpdateMusic;
        Global.ChangeSoundVolume -= UpdateSound;
    }

    void UpdateAudio()
    {
        if (Music)
        {
            if (Global.MusicVolume)
            {
                audio.volume = maxVolume;
            }
            else
            {
                audio.volume = 0.0f;
            }
        }
        else
        {
            if (Global.SoundVolume)
            {
                // Sound effects are capped at half of maxVolume, so a maxVolume of 0.8 gives 0.4.
                audio.volume = maxVolume * 0.5f;
            }
            else
            {
                audio.volume = 0.0f;
            }
        }

    }

    void UpdateMusic()
    {
        if (audio != null)
        {
            if (Global.MusicVolume)
            {
                audio.volume = maxVolume;
            }
            else
            {
                audio.volume = 0.0f;
            }
        }
    }

    void UpdateSound()
    {
        if (audio != null)
        {
            if (Global.SoundVolume)
            {
                audio.volume = maxVolume * 0.5f;
            }
            else
            {
                audio.volume = 0.0f;
            }
        }
    }

}
