/*
 * Clicking the button stores the chosen scene name in GameSingleton and then always loads the
 * LoadingScreen scene first.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GoToScene : MonoBehaviour {

	[SerializeField]
	private string sceneName;

	void Start () {
		GetComponent<Button>().onClick.AddListener(click);
	}

	void click () {
		GameSingleton.instance.setLevelToLoad (sceneName);
		Application.LoadLevel ("LoadingScreen");
	}
}
