/*
 * Keeps a single sound player alive across scene loads, gives each configured Sound its own
 * AudioSource at startup, and plays sounds by name.
 */
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public Sound[] sounds;
 
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            // A second copy destroys itself and returns before adding any sources, so each sound
            // gets only one AudioSource.
            Destroy(gameObject);
            return; 
        } 

        DontDestroyOnLoad(gameObject);

        foreach(Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    public void Play(string name)
    {
        // This is a linear search by name, and the first match wins if names repeat. A missing
        // name only logs a warning.
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if(s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return; 
        }
        s.source.Play();
    }
}
