/*
 * Lets the user pick one of four objects from a button group. Clicking a button activates the
 * matching object, animates the group out and switches the voice from vo1 to vo2. Awake finds the
 * four buttons by child name and wires their listeners once. Each OnDisable hides all four objects
 * and clears isFirstTime. Each later OnEnable plays vo1 and shows and bounces the group in, while
 * the first enable does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class PilihBinatang : MonoBehaviour {

	[SerializeField]
	private GameObject ular;
	[SerializeField]
	private GameObject kuda;
	[SerializeField]
	private GameObject burung;
	[SerializeField]
	private GameObject ikan;
	[SerializeField]
	private GameObject pilihBinatangButtonGroup;

	//assign vo1 dan vo2
	[SerializeField]
	private AudioClip vo1;
	[SerializeField]
	private AudioClip vo2;

	private Button ularBtn;
	private Button kudaBtn;
	private Button burungBtn;
	private Button ikanBtn;

	private AudioSource audioSource;

	private bool isFirstTime = true;


	/// <summary>
	/// Listeners are added only here and never removed, so running once in Awake keeps them from
	/// stacking on each re-enable.
	/// </summary>
	void Awake(){
		findObject ();
		assignBtn ();
	}

	void OnEnable(){
		if (!isFirstTime) {
			initialize ();
		}
	}

	void OnDisable(){
		// Hiding all four objects on disable means the next enable starts with none chosen.
		ular.gameObject.SetActive (false);
		kuda.gameObject.SetActive (false);
		burung.gameObject.SetActive (false);
		ikan.gameObject.SetActive (false);

		if (pilihBinatangButtonGroup.gameObject.activeSelf) {
			pilihBinatangButtonGroup.GetComponent<CanvasAnimation> ().bounceIn (true, true);
		}
		isFirstTime = false;
	}

	void findObject(){
		// Transform.Find with a plain name searches direct children only. Each button must be an
		// immediate child with exactly this name, or the GetComponent call fails on null.
		ularBtn = pilihBinatangButtonGroup.transform.Find ("UlarBtn").GetComponent<Button> ();
		kudaBtn = pilihBinatangButtonGroup.transform.Find ("KudaBtn").GetComponent<Button> ();
		burungBtn = pilihBinatangButtonGroup.transform.Find ("BurungBtn").GetComponent<Button> ();
		ikanBtn = pilihBinatangButtonGroup.transform.Find ("IkanBtn").GetComponent<Button> ();
		audioSource = GetComponent<AudioSource> ();
	}

	void assignBtn(){
		ularBtn.onClick.AddListener (ularClick);
		kudaBtn.onClick.AddListener (kudaClick);
		burungBtn.onClick.AddListener (burungClick);
		ikanBtn.onClick.AddListener (ikanClick);
	}

	void initialize(){
		// Assigning the clip before Play makes vo1 start from its beginning each time the step is
		// shown again.
		audioSource.clip = vo1;
		audioSource.Play();
		pilihBinatangButtonGroup.gameObject.SetActive (true);
		pilihBinatangButtonGroup.GetComponent<CanvasAnimation> ().bounceIn (true, true);
	}

	void ularClick(){
		ular.gameObject.SetActive (true);
		pilihBinatangButtonGroup.GetComponent<CanvasAnimation> ().bounceOut (false, true);
		// Stopping before swapping the clip cuts vo1 off mid-play, so vo2 always starts from its
		// beginning.
		audioSource.Stop ();
		audioSource.clip = vo2;
		audioSource.Play ();
	}

	void kudaClick(){
		kuda.gameObject.SetActive (true);
		pilihBinatangButtonGroup.GetComponent<CanvasAnimation> ().bounceOut (false, true);
		audioSource.Stop ();
		audioSource.clip = vo2;
		audioSource.Play ();
	}

	void burungClick(){
		burung.gameObject.SetActive (true);
		pilihBinatangButtonGroup.GetComponent<CanvasAnimation> ().bounceOut (false, true);
		audioSource.Stop ();
		audioSource.clip = vo2;
		audioSource.Play ();
	}

	void ikanClick(){
		ikan.gameObject.SetActive (true);
		pilihBinatangButtonGroup.GetComponent<CanvasAnimation> ().bounceOut (false, true);
		audioSource.Stop ();
		audioSource.clip = vo2;
		audioSource.Play ();
	}
}
