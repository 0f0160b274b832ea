/*
 * One card of the matching board. A click calls buka, which turns the card from 180 to 0 degrees,
 * shows its face past 90 degrees, then reports to the parent CocokKartuManager. The manager
 * answers with tutup to turn it back or destroy to fade it out. isClicked blocks reopening until
 * tutup clears it. buka, tutup and initialize stop running coroutines first, so their animations
 * never overlap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(CanvasGroup))]
public class KartuCocokKartu : MonoBehaviour 
{
	[SerializeField] private Sprite defaultSprite;

	private int value;
	private CocokKartuManager manager;
	private Sprite sprite;
	private bool isClicked;
	private bool isDestroyed;

	private void Start ()
	{
		findObject();
		assignBtn();
	}

	private void OnEnable ()
	{
		initialize();
	}

	private void OnDisable ()
	{
		if (isDestroyed) {
			gameObject.SetActive(false);
		}
	}

	private void findObject ()
	{
		manager = GetComponentInParent<CocokKartuManager>();
	}

	private void assignBtn ()
	{
		GetComponent<Button>().onClick.AddListener(buka);
	}

	public void initialize()
	{
		isDestroyed = false;
		isClicked = false;
		StopAllCoroutines();
		StartCoroutine(coroutineInitialize());
		GetComponent<Image>().sprite = defaultSprite;
	}
	
	public void buka ()
	{
		if (!isClicked) {
			StopAllCoroutines();
			StartCoroutine(coroutineBuka());
			isClicked = true;
		}
	}
	
	public void tutup ()
	{
		StopAllCoroutines();
		StartCoroutine(coroutineTutup());
		isClicked = false;
	}

	public void setValue (int val)
	{
		value = val;
	}

	public int getValue ()
	{
		return value;
	}

	public void destroy ()
	{
		StartCoroutine(coroutineDestroy());
	}

	public void setSprite (Sprite s)
	{
		sprite = s;
	}

	private IEnumerator coroutineDestroy ()
	{
		isDestroyed = true;
		CanvasGroup cg = GetComponent<CanvasGroup>();
		while (cg.alpha > 0) {
			cg.alpha -= Time.deltaTime;
			yield return null;
		}
		gameObject.SetActive(false);
	}
	
	private IEnumerator coroutineBuka ()
	{
		transform.localEulerAngles = new Vector3(0,180,0);
		// Euler angles read back between 0 and 360, so each test checks both sides of zero. Once
		// within 10 degrees of zero the angle snaps to zero, which ends the loop.
		while (transform.localEulerAngles.y > 0) {
			transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles,Vector3.zero,10*Time.deltaTime);
			if (transform.localEulerAngles.y < 90 || transform.localEulerAngles.y > 270) {
				GetComponent<Image>().sprite = sprite;
			}
			if (transform.localEulerAngles.y < 10 || transform.localEulerAngles.y > 350) {
				transform.localEulerAngles = Vector3.zero;
			}
			yield return null;
		}
		transform.localEulerAngles = Vector3.zero;
		manager.openCard(this);
	}
	
	private IEnumerator coroutineTutup ()
	{
		transform.localEulerAngles = Vector3.zero;
		while (transform.localEulerAngles.y < 180) {
			// At 1000 degrees a second the half turn takes about 0.18 s. The back sprite returns
			// past 90 degrees, and the final reset to zero leaves the card facing forward showing
			// its back.
			transform.localEulerAngles = new Vector3(0,transform.localEulerAngles.y+1000*Time.deltaTime,0);
			if (transform.localEulerAngles.y > 90) {
				GetComponent<Image>().sprite = defaultSprite;
			}
			yield return null;
		}
		transform.localEulerAngles = Vector3.zero;
	}

	private IEnumerator coroutineInitialize ()
	{
		CanvasGroup cg = GetComponent<CanvasGroup>();
		cg.alpha = 0;
		while (cg.alpha < 1) {
			cg.alpha += Time.deltaTime;
			yield return null;
		}
	}
}
