/*
 * Plays one instrument clip at a time through the required AudioSource, finding it by name in the
 * inspector-filled list. Start builds that lookup, so it must run before any play or stop call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class InstrumentDemoManager : MonoBehaviour
{
    [Serializable]
    public class InstrumentClip
    {
        public string name;
        public AudioClip clip;
    }
    [SerializeField]
    private InstrumentClip[] instrumentClip;

    private Dictionary<string, AudioClip> instrumentDict;
    private AudioSource audioSource;

    void Start()
    {
        instrumentDict = new Dictionary<string, AudioClip>();
        for (int i = 0; i < instrumentClip.Length; i++)
        {
            // Add throws on a repeated key, so every entry name must be unique.
            instrumentDict.Add(instrumentClip[i].name, instrumentClip[i].clip);
        }
        audioSource = GetComponent<AudioSource>();
    }

    public void playInstrument(string name)
    {
        AudioClip clip;
        instrumentDict.TryGetValue(name, out clip);
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void stopInstrument(string name)
    {
        AudioClip clip;
        instrumentDict.TryGetValue(name, out clip);
        // Stops only if the named clip is the one loaded, so stopping a clip that was already
        // replaced leaves the newer one playing.
        if (clip == audioSource.clip)
        {
            audioSource.Stop();
            audioSource.clip = null;
        }
    }

}
