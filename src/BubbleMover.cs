using UnityEngine;

public class BubbleMover : MonoBehaviour {

	[SerializeField]
	private float speed = 1f;

	void Update () {
		transform.position += Vector3.up * speed * Time.deltaTime;
	}
}
