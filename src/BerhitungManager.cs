/*
 * Runs a counting round on each enable. It picks a bank of tappable objects, shuffles it and shows
 * a random number of them. Each ObjectBerhitung tap calls playAudio, which plays the next clip of
 * the audio array in order. Once as many clips have played as objects were shown, setTriggerer
 * starts a new round on the following bank.
 */
using UnityEngine;

public class BerhitungManager : MonoBehaviour 
{
	[SerializeField] private AudioClip[] audio;
	[SerializeField] private TriggererBank[] triggerers;

	private AudioSource audioSource;
	private int indexActive;
	private int totalActive;
	private int indexAudio;

	private void Start ()
	{
		findObjects();
	}
	
	private void OnEnable ()
	{
		initialize();
    }

	private void OnDisable ()
	{
	}
	
	private void findObjects ()
	{
		audioSource = FindObjectOfType<Canvas>().GetComponent<AudioSource>();
	}

	private void initialize ()
	{
		// The pick is random, and setTriggerer adds one before using it, so the first bank shown
		// is the one after this pick, wrapping to 0 past the end.
		indexActive = Random.RandomRange(0,triggerers.Length);
		setTriggerer();
	}

	private void setTriggerer ()
	{
		indexAudio = 0;
		indexActive += 1;
		if (indexActive >= triggerers.Length) 
		{
			indexActive = 0;
		}
		randomizeTriggerer();
		// The integer RandomRange excludes its upper bound, so a bank of 8 objects shows 5 to 7 of
		// them. Because of the shuffle, the first totalActive entries are a random subset.
		totalActive = Random.RandomRange(5,triggerers[indexActive].audioTriggerer.Length);
		disableAllTriggerer();
		for (int i=0;i<totalActive;i++) 
		{
			triggerers[indexActive].audioTriggerer[i].gameObject.SetActive(true);
		}
	}

	private void disableAllTriggerer ()
	{
		for (int i=0;i<triggerers.Length;i++) 
		{
			for (int j=0;j<triggerers[i].audioTriggerer.Length;j++) 
			{
				triggerers[i].audioTriggerer[j].gameObject.SetActive(false);
			}
		}
	}

	private void randomizeTriggerer ()
	{
		for (int i=0; i<triggerers[indexActive].audioTriggerer.Length; i++) 
		{
			int rnd = Random.RandomRange(0,triggerers[indexActive].audioTriggerer.Length);
			ObjectBerhitung temp = triggerers[indexActive].audioTriggerer[i];
			triggerers[indexActive].audioTriggerer[i] = triggerers[indexActive].audioTriggerer[rnd];
			triggerers[indexActive].audioTriggerer[rnd] = temp;
		}
	}
	
	public void playAudio ()
	{
		// indexAudio runs from 0 to totalActive-1, so audio needs at least as many clips as the
		// largest round can show.
		audioSource.clip = audio[indexAudio];
		audioSource.Play();
		indexAudio++;
		if (indexAudio >= totalActive) 
		{
			setTriggerer();
		}
	}

	[System.Serializable]
	public class TriggererBank 
	{
		public ObjectBerhitung[] audioTriggerer;
	}
}
