/*
 * Plays an animal's animation clips and moves it around its starting local position. Enabling
 * plays "berdiri-duduk" then "duduk". Disabling stops the animation, returns the animal to
 * defaultPosition and clears both busy flags. sedih() stands the animal up, turns it to a random
 * heading, walks it for lamaJalan seconds, then sits it down. senang() stands it up and plays
 * "senang".
 */
using UnityEngine;
using System.Collections;

public class MovingAnimal : MonoBehaviour 
{
	public Animation animatedObject;
	public float lamaJalan;
	public float speed;
	private Vector3 defaultPosition;
	private bool lagiJalan;
	private bool lagiSenang;
	private bool isFirsTime = true;
	void Start()
	{
		defaultPosition = transform.localPosition;
		isFirsTime = false;
	}
	
	void OnEnable()
	{
		initialize ();
	}

	void OnDisable()
	{
		// OnEnable runs before Start, so if the object is disabled before Start, defaultPosition
		// is still unset and is captured here.
		if (isFirsTime)
		{
			defaultPosition = transform.localPosition;
		}
		animatedObject.Stop ();
		transform.localPosition = defaultPosition;
		lagiJalan = false;
		lagiSenang = false;
		isFirsTime = false;

	}

	void initialize()
	{
		animatedObject.Play ("berdiri-duduk");
		animatedObject.PlayQueued ("duduk");

	}

	public void sedih()
	{
		if(!lagiJalan)
		{
			// This blocks repeat calls until coroutineJalanSedih2 finishes or OnDisable clears the
			// flag.
			lagiJalan = true;
			animatedObject.Play ("duduk-berdiri");
			StartCoroutine(coroutineJalanSedih2());
		}
	}
	public void senang()
	{
		if(!lagiSenang)
		{
			// Only OnDisable clears this flag, so "senang" plays at most once per enable.
			lagiSenang = true;
			animatedObject.Play ("duduk-berdiri");
			animatedObject.PlayQueued("senang");
		}
	}

	IEnumerator coroutineJalanSedih()
	{
		float _timer = 0;
		float belok = UnityEngine.Random.RandomRange(-3, 2);
		if (belok >= 0)
		{
			belok = 100;
		}
		else
		{
			belok = -100;
		}

		animatedObject.PlayQueued("jalan");
		while (animatedObject.IsPlaying("duduk-berdiri"))
		{
			yield return null;
		}

		while(_timer < lamaJalan)
		{
			_timer += Time.deltaTime;
			if (Vector3.Distance(transform.localPosition, defaultPosition) > 0.3f)
			{
				transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + (belok) * Time.deltaTime, transform.localEulerAngles.z);
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, defaultPosition, (speed/100) * Time.deltaTime);
			}
			else
			{
				transform.Translate(0, 0, speed * Time.deltaTime);
			}
			yield return null;
		}
		animatedObject.Play ("berdiri-duduk");
		animatedObject.PlayQueued ("duduk");
		lagiJalan = false;

	}

	IEnumerator coroutineJalanSedih2()
	{
		// Queued, so "jalan" begins after "duduk-berdiri" ends.
		animatedObject.PlayQueued("jalan");
		Vector3 _arahTujuan = new Vector3 (transform.localEulerAngles.x, UnityEngine.Random.RandomRange(0, 360), transform.localEulerAngles.z);
		float _timer = 0;
		
		while (Vector3.Distance(transform.localEulerAngles, _arahTujuan) > 0.001f)
		{
			// Turns at speed*10 degrees per second, e.g. speed 2 gives 20°/s.
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(_arahTujuan), speed * 10 * Time.deltaTime);
			yield return null;
		}
		while(_timer < lamaJalan)
		{
			_timer += Time.deltaTime;
			// Within 0.5 units of home it walks forward at speed; beyond that it is pulled back at
			// speed/100, e.g. 0.02 units/s for speed 2.
			if (Vector3.Distance(transform.localPosition, defaultPosition) < 0.5f)
			{
				transform.Translate(0, 0, speed * Time.deltaTime);
			}
			else
			{
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, defaultPosition, (speed/100) * Time.deltaTime);
			}
			yield return null;
		}
		animatedObject.Play ("berdiri-duduk");
		animatedObject.PlayQueued ("duduk");
		lagiJalan = false;
		GetComponent<BoxCollider>().enabled = true;

	}
}
