/*
 * Swaps each named instrument between a placeholder and its real object, and starts its audio in
 * step with what is already playing. Start fills the name lookup and shows only placeholders.
 * playInstrument shows the real object at once but holds the sound back for the given seconds.
 * stopInstrument reverses the swap and stops the audio. The real object's active flag is the
 * shared signal that tells a waiting coroutine whether a stop came in meanwhile.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InstrumentManager : MonoBehaviour 
{
    [Serializable]
    public class Instrument
    {
        public string instrumentName;
        public GameObject instrumentObject;
        public GameObject instrumentDummy;
        public AudioSource instrumentAudio;
    }
    [SerializeField]
    private Instrument[] instruments;
    private Dictionary<string, Instrument> instrumentDictionary;
   
	void Start ()
    {
        initialize();
	}

    private void initialize()
    {
        convertInstrumentToDictionary();
    }

    private void convertInstrumentToDictionary()
    {
        instrumentDictionary = new Dictionary<string, Instrument>();
        for (int i = 0; i < instruments.Length; i++)
        {
            // Names must be unique, since Add throws on a repeated key.
            instrumentDictionary.Add(instruments[i].instrumentName, instruments[i]);
            instruments[i].instrumentObject.gameObject.SetActive(false);
            instruments[i].instrumentDummy.gameObject.SetActive(true);
        }
    }

    public void playInstrument(string instrumentName, float delay)
    {
        StartCoroutine(coroutinePlayInstrument(instrumentName, delay));
    }

    IEnumerator coroutinePlayInstrument(string instrumentName, float delay)
    {
        Instrument ins;
        instrumentDictionary.TryGetValue(instrumentName, out ins);
        ins.instrumentObject.SetActive(true);
        ins.instrumentDummy.SetActive(false);
        yield return new WaitForSeconds(delay);
        // An instrument stopped during its delay has its object hidden again and never begins.
        if (!ins.instrumentObject.activeSelf)
        {
            yield break;
        }
        AudioSource currentlyPlaying = null;
        // Uses the first playing track in array order as the clock. If that track is at 12.5 s,
        // the new one also starts at 12.5 s, so all parts stay aligned; with none playing, it
        // starts at 0.
        for (int i = 0; i < instruments.Length; i++)
        {
            if (instruments[i].instrumentAudio.isPlaying)
            {
                currentlyPlaying = instruments[i].instrumentAudio;
                break;
            }
        }
        float startTime = 0;
        if (currentlyPlaying != null)
        {
            startTime = currentlyPlaying.time;
        }
        ins.instrumentAudio.time = startTime;
        ins.instrumentAudio.Play();
    }

    public void stopInstrument(string instrumentName)
    {
        Instrument ins;
        instrumentDictionary.TryGetValue(instrumentName, out ins);
        ins.instrumentObject.SetActive(false);
        ins.instrumentDummy.SetActive(true);
        ins.instrumentAudio.Stop();
    }
}
