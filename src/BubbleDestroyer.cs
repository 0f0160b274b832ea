/*
 * Destroys any object entering this trigger that has a BubbleMover component.
 */
using UnityEngine;

public class BubbleDestroyer : MonoBehaviour 
{
	private void OnTriggerEnter(Collider collide) 
	{
		if (collide.GetComponent<BubbleMover>() != null)
			Destroy(collide.gameObject);
	}
}
