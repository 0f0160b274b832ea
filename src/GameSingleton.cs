/*
 * Keeps a single object alive across scene loads to carry a scene name and the idBuku value
 * between scenes, and mutes its AudioSource only while the Scan scene is loaded.
 */
using UnityEngine;

public class GameSingleton : MonoBehaviour {

	private static GameSingleton _instance;
	private string levelToLoad;
	private int idBuku;

	public static GameSingleton instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<GameSingleton>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	/// <summary>
	/// The first instance registers itself; a copy that arrives with a later scene destroys itself,
	/// so the stored values survive.
	/// </summary>
	void Awake(){
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this);
		} else if (this != instance) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Runs after each scene load and sets the volume to 0 in Scan and 1 everywhere else.
	/// </summary>
	void OnLevelWasLoaded () {
		if (Application.loadedLevelName == "Scan") {
			if (GetComponent<AudioSource>()!=null) {
				GetComponent<AudioSource> ().volume = 0;
			}
		} else {
			if (GetComponent<AudioSource>()!=null) {
				GetComponent<AudioSource> ().volume = 1;
			}
		}
	}

	public void setLevelToLoad (string level) {
		levelToLoad = level;
	}

	public string getLevelToLoad () {
		return levelToLoad;
	}

	public void setIdBuku (int id) {
		idBuku = id;
	}

	public int getIdBuku () {
		return idBuku;
	}

}
