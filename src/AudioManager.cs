/*
 * Plays named sounds through one AudioSource per configured Sound and drives an exposed mixer
 * parameter from a UI slider. Awake keeps a single persistent instance across scene loads and
 * builds the sources, routed to the mixer's first group matching Master; Play and Stop then find a
 * Sound by name.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager instance;

    public Slider volumeslider;
    public AudioMixer am;

    private void Start()
    {
        Play("Main");
    }

    void FixedUpdate()
    {
        if (volumeslider != null)
        {
            am.SetFloat("Volume", volumeslider.value);
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A later copy from a reloaded scene hands its slider to the surviving instance before
            // destroying itself, so the volume control keeps working.
            instance.volumeslider = volumeslider;
            Destroy(gameObject);
        }

        foreach (Sound s in sounds)
        {
            s.Source = gameObject.AddComponent<AudioSource>();
            s.Source.outputAudioMixerGroup = am.FindMatchingGroups("Master")[0];
            s.Source.clip = s.Clip;
            s.Source.volume = s.volume;
            s.Source.pitch = s.pitch;
            s.Source.loop = s.loop;
        }
    }

    public void Play(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Cant find sound!");
            return;
        }
        s.Source.Play();
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Cant find sound!");
            return;
        }
        s.Source.Stop();
    }
}
