/*
 * Deletes the shared cache subfolder that holds the bundle for a given scene. It searches each
 * folder under persistentDataPath/UnityCache/Shared/ for a file named "BuildPlayer-" plus the
 * scene name plus ".sharedAssets". It returns whether a folder was removed. State is kept in
 * static fields that delete resets at the start of each call.
 */
using UnityEngine;

public static class DeleteAssetBundle  {

	private static System.IO.DirectoryInfo directoryInSharedCache;
	private static string assetBundleLocation = Application.persistentDataPath + "/UnityCache/Shared/";
	private static string prefix = "/BuildPlayer-";
	private static string assetName;
	/// <summary>
	/// The string "Null" is a marker meaning that no folder matched.
	/// </summary>
	private static string targetPath = "Null";
	private static bool isSuccess = false;
	private static bool busy = false;

	/// <summary>
	/// Returns false when the Shared folder is missing, has no subfolders, or none holds the file;
	/// for "Level1" the code checks each subfolder path followed by
	/// "/BuildPlayer-Level1.sharedAssets".
	/// </summary>
	public static bool delete(string sceneName){
		targetPath = "Null";
		isSuccess = false;
		busy = true;
		assetName = prefix + sceneName;

		if (System.IO.Directory.Exists (assetBundleLocation)) {

			directoryInSharedCache = new System.IO.DirectoryInfo (assetBundleLocation);

			if (directoryInSharedCache.GetDirectories ().Length > 0) {
				checkTargetInDirectories ();
				proceedToDeleteAssetBundle ();
			}

		}
		busy = false;
		return isSuccess;
	}

	private static void checkTargetInDirectories(){
		// The first matching subfolder wins, in whatever order GetDirectories returns them.
		for (int a = 0; a < directoryInSharedCache.GetDirectories ().Length; a++) {
			if (System.IO.File.Exists (directoryInSharedCache.GetDirectories () [a].ToString () + assetName + ".sharedAssets")) {
				targetPath = directoryInSharedCache.GetDirectories () [a].ToString ();
				break;
			}
		}
	}

	private static void proceedToDeleteAssetBundle(){
		if (targetPath == "Null") {
			isSuccess = false;
		} else {
			// The delete is recursive, and any IO exception propagates out of delete.
			System.IO.Directory.Delete (targetPath, true);
			isSuccess = true;
		}
	}

	public static bool isBusy(){
		return busy;
	}

}
