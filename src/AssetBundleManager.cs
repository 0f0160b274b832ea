using UnityEngine;
using System.Collections;

public static class AssetBundleManager {

	public static WWW downloader;

	public static IEnumerator downloadAssetBundle (string url, int version) {
		downloader = WWW.LoadFromCacheOrDownload (url, version);
		yield return downloader;
		if (downloader.error != null) {
			Debug.LogError (downloader.error);
		}
	}
}
