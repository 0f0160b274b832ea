/*
 * Quits the application when the attached Button, if there is one, is clicked, or on any frame
 * Escape is held.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ExitApp : MonoBehaviour {

	private void Start ()
	{
		
			if (GetComponent<Button> () != null) {
					GetComponent<Button> ().onClick.AddListener (delegate() {
						Application.Quit ();
					});
			}
		}
	
	private void Update () {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
	}
}
