// Stand-in for the NativeShare plug-in: the phone's share sheet; it logs the file it was handed and keeps it in LastSharedFile.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	public static string LastSharedFile;

	static NativeShare()
	{
		EngineHost.Resetting += () => LastSharedFile = null;
	}

	public void Share(string body, string filePath, string url, string subject)
	{
		LastSharedFile = filePath;
		Debug.Log("NativeShare: sharing " + filePath);
	}
}
