/*
 * Takes a screenshot with chosen UI hidden, shows it in a popup, and lets the user save it as a
 * PNG or share it as a JPG. The shot button fades hiddenObjects out through their CanvasGroups and
 * starts captureTexture. That coroutine reads the finished frame into a texture and sprite,
 * restores the UI and opens the popup. Save and share both read that texture, so they work only
 * after a capture.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

[RequireComponent(typeof(NativeShare))]
public class SnapShot : MonoBehaviour {
	public GameObject[] hiddenObjects;
	[SerializeField] private PopUpManager popUpManager;
	private Texture2D texture;
	[SerializeField] GameObject hasilFoto;
	private GameObject canvas;
	private Image capturedImage;
	private Button saveBtn;
	private Button shareBtn;
	private Button shotBtn;
	private float width;
	private float height;
	private Sprite sprite;
	private string fileName;
	private NativeShare nativeShare;

	void Awake(){
		// Every hidden object gets a CanvasGroup here so the shot button and the capture can set
		// alpha and interactable directly.
		for (int i = 0; i < hiddenObjects.Length; i++) {
			if(hiddenObjects[i].GetComponent<CanvasGroup>()==null){
				hiddenObjects[i].gameObject.AddComponent<CanvasGroup>();
			}
		}
	}

	void Start () {
		findObject ();
		assignBtn ();
	}

	void findObject(){
		canvas = GameObject.Find("Canvas");
		capturedImage = hasilFoto.transform.Find ("CapturedImage").GetComponent<Image> ();
		saveBtn = hasilFoto.transform.Find ("SaveBtn").GetComponent<Button> ();
		shareBtn = hasilFoto.transform.Find ("ShareBtn").GetComponent<Button> ();
		shotBtn = GetComponent<Button> ();
		nativeShare = GetComponent<NativeShare> ();
	}

	void assignBtn(){
		shotBtn.onClick.AddListener (delegate {
			for (int i = 0; i < hiddenObjects.Length; i++) {
				hiddenObjects[i].GetComponent<CanvasGroup>().alpha = 0;
				hiddenObjects[i].GetComponent<CanvasGroup>().interactable = false;
			}
			StartCoroutine ("captureTexture");
		});

		saveBtn.onClick.AddListener (delegate {
			fileName = ScreenShotName ();
			// Two saves within the same second get the same name, and the later one overwrites the
			// earlier.
			File.WriteAllBytes (fileName, texture.EncodeToPNG ());
			Debug.LogWarning ("Saved to " + fileName);
			refreshGallery(fileName);
		});

		shareBtn.onClick.AddListener (delegate {
			// The name is fixed, so each share replaces the previous file.
			fileName = Application.persistentDataPath + "/share.jpg";
			File.WriteAllBytes (fileName, texture.EncodeToJPG ());
			StartCoroutine(proccedToShare(fileName));
		});
	}

	IEnumerator captureTexture(){
		// Waiting for the end of the frame lets the frame render with the UI already hidden before
		// ReadPixels copies it from the screen.
		yield return new WaitForEndOfFrame ();
		// The previous shot's picture is freed before the new one takes its place.
		Destroy (sprite);
		Destroy (texture);
		texture = new Texture2D (Screen.width, Screen.height);
		texture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply ();
		sprite = Sprite.Create (texture, new Rect (0, 0, Screen.width, Screen.height), new Vector2 (0.5f, 0.5f));
		for(int i = 0 ; i < hiddenObjects.Length ; i++){
			hiddenObjects[i].GetComponent<CanvasGroup>().alpha = 1;
			hiddenObjects[i].GetComponent<CanvasGroup>().interactable = true;
		}
		showPicture ();

	}

	void showPicture(){
		capturedImage.sprite = sprite;
		popUpManager.gameObject.SetActive (true);
		popUpManager.setContentToShow (0);
	}

	private static string ScreenShotName(){
		string timeStamp = System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
		// The folder is reached by climbing four directories up from persistentDataPath and then
		// into DCIM.
		return string.Format ("{0}/../../../../DCIM/Pupple ＆ Friends 4D/Pupple&Friends_4D_{1}.png", Application.persistentDataPath, timeStamp);
	}

	IEnumerator proccedToShare(string filePath){
		float timer = 0;
		// Waits about one second of frame time after the file is written before opening the share
		// sheet.
		while (timer < 1) {
			timer += Time.deltaTime;
			yield return null;
		}
		nativeShare.Share (string.Empty, filePath,string.Empty,string.Empty);
	}

	void refreshGallery(string imagePath)
	{
		using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(AndroidJavaObject obj_Context = obj_Activity.Call<AndroidJavaObject>("getApplicationContext"))
				{
					using(AndroidJavaClass cls_MediaScanner = new AndroidJavaClass("android.media.MediaScannerConnection"))
					{
						using(AndroidJavaClass cls_Environment = new AndroidJavaClass("android.os.Environment"))
						{
							using(AndroidJavaObject obj_External = cls_Environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
							{
								// Asks Android's MediaScannerConnection to index the new file so
								// gallery apps list it; the null arguments pass no MIME types and
								// no completion callback.
								cls_MediaScanner.CallStatic("scanFile", obj_Context, new string[]{imagePath}, null, null);
							}
						}
					}
				}
			}
		}
	}
}
