/*
 * One tappable counting object. Each time it is enabled it grows from zero to the scale saved in
 * Awake. A press enlarges it by half. Releasing it asks the first BerhitungManager found to play
 * the next clip, then shrinks it to zero and disables it. Disabling restores the saved scale.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
public class ObjectBerhitung : MonoBehaviour 
{
	private BerhitungManager manager;
	private Vector3 defaultScale;

	private void Awake ()
	{
		manager = FindObjectOfType<BerhitungManager>();
		defaultScale = transform.localScale;
	}
	
	private void OnEnable ()
	{
		StartCoroutine(coroutineActive());
	}

	private void OnDisable ()
	{
		transform.localScale = defaultScale;
	}

	private void OnMouseDown ()
	{
		transform.localScale *= 1.5f;
	}
	
	private void OnMouseUp ()
	{
		click();
	}
	
	private void click()
	{
		StartCoroutine(coroutineClick());
	}
	
	private IEnumerator coroutineClick ()
	{
		manager.playAudio();
		while (transform.localScale.x > 0.0001) {
			// The step follows the frame time: the scale shrinks by 10 a second.
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, 10*Time.deltaTime);
			yield return null;
		}
		gameObject.SetActive(false);
	}

	private IEnumerator coroutineActive()
	{
		transform.localScale = Vector3.zero;
		while (transform.localScale.x < defaultScale.x) {
			transform.localScale = Vector3.MoveTowards(transform.localScale,defaultScale,10*Time.deltaTime);
			yield return null;
		}
		transform.localScale = defaultScale;
	}
}
