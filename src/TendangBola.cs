/*
 * Kicks whatever enters the trigger forward and up with an impulse and a spin. It plays the
 * tendang animation, then crossfades back to whichever of jalan or idle was playing before.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TendangBola : MonoBehaviour {

	[SerializeField]
	private Animation animation;
	private string postAnimation;

	void OnTriggerEnter (Collider col) {
		col.GetComponent<Rigidbody>().AddForce(transform.forward * 100 + transform.up * 75, ForceMode.Impulse);
		col.GetComponent<Rigidbody>().AddTorque(transform.right * 50, ForceMode.Acceleration);
		if (animation.IsPlaying("jalan")) {
			postAnimation = "jalan";
		} 
		else if (animation.IsPlaying("idle")) {
			postAnimation = "idle";
		}
		animation.Play("tendang");
		animation.CrossFadeQueued(postAnimation);
	}
}
