/*
 * Shows a loading scene, then moves to the level chosen in the inspector. Start frees unused
 * assets and slides in the background and progress slider. For COLORING_1 it first downloads an
 * asset bundle through AssetBundleManager; every other level loads directly. During a download,
 * coroutineDownloadProgress copies the downloader's progress into the slider and text; afterwards
 * doLoadLevel starts the async scene load, which fills the same widgets. In both phases the title
 * cycles its trailing dots every 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class LoadLevel : MonoBehaviour
{
    public CanvasAnimation loadingBackground;
    public Slider loadingSlider;
    public Text loadingText;
    public Text titleText;
    private AsyncOperation asyncOperation;
    [SerializeField]
    private LevelToLoad levelToLoad;
    private bool isDownloading = false;
    /// <summary>
    /// Compared with the number stored under the BundleVersion key to decide whether cached bundles
    /// are discarded, and passed with the download request.
    /// </summary>
    private int bundleVersion = 1;
    [SerializeField]
    private string urlColoring1 = "http://assets.example/HappyColoring/AndroAssets/Coloring1.unity3d";

    private void Awake()
    {
        // NeverSleep keeps the screen from dimming during downloads and loads.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void Start()
    {
        // Drops assets left from the previous scene before the next one loads.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        loadingBackground.slideIn(Posisi.BAWAH);
        loadingSlider.GetComponent<CanvasAnimation>().slideIn(Posisi.BAWAH, loadingBackground);
        // A first run stores 0, so a bundleVersion of 1 or more differs from it and clears any
        // existing cache.
        if (!PlayerPrefs.HasKey("BundleVersion"))
        {
            PlayerPrefs.SetInt("BundleVersion",0);
        }
        if (levelToLoad == LevelToLoad.COLORING_1)
            doDownloadAssetBundle();
        else
            doLoadLevel();
    }

    private void doLoadLevel()
    {
        switch (levelToLoad)
        {
            case LevelToLoad.MAIN_MENU:
                this.loadMainMenu();
                break;
            case LevelToLoad.STORY:
                this.loadStory();
                break;           
            case LevelToLoad.COLORING_1:
                this.loadColoring1();
                break;            
            case LevelToLoad.TUTORIAL:
                this.loadTutorial();
                break;         
            case LevelToLoad.QR_CODE:
                this.loadQrCode();
                break;           
            case LevelToLoad.STORY_END:
                this.loadStoryEnd(); 
                break;
        }
    }

    private void doDownloadAssetBundle()
    {
        // The cache folder is deleted only when it exists and the stored version differs. The
        // current version is saved either way, so the next start keeps the cache.
        if (System.IO.Directory.Exists(Application.persistentDataPath + "/UnityCache"))
        {
            if(bundleVersion!=PlayerPrefs.GetInt("BundleVersion"))
            {
                System.IO.Directory.Delete(Application.persistentDataPath + "/UnityCache", true);
            }
        }
        PlayerPrefs.SetInt("BundleVersion",bundleVersion);
        StartCoroutine(coroutineDownloadAssetBundle());
    }

    private void loadMainMenu()
    {
        StartCoroutine(coroutineLoading("MainMenu"));
    }

    private void loadColoring1()
    {
        StartCoroutine(coroutineLoading("Coloring1"));
    }

    private void loadStory()
    {
        StartCoroutine(coroutineLoading("Story"));
    }

    private void loadTutorial()
    {
        StartCoroutine(coroutineLoading("Tutorial"));
    }

    private void loadQrCode()
    {
        StartCoroutine(coroutineLoading("QrCode"));
    }

    private void loadStoryEnd()
    {
        StartCoroutine(coroutineLoading("StoryEnd"));
    }

    private IEnumerator coroutineLoading(string level)
    {
        titleText.text = "Loading...";

        float timer = 0;
        // Waits until the slider's slide-in, queued behind the background, has finished before
        // starting the load.
        while (loadingSlider.GetComponent<CanvasAnimation>().isPlaying() || loadingSlider.GetComponent<CanvasAnimation>().isQueueing())
        {
            yield return null;
        }

        asyncOperation = Application.LoadLevelAsync(level);

        while (!asyncOperation.isDone)
        {
            // Progress is shown as a whole percentage. For example, 0.504 shows "50%".
            double persen = Math.Round(asyncOperation.progress * 100);
            loadingSlider.value = asyncOperation.progress;
            loadingText.text = persen + "%";

            timer += Time.deltaTime;
            // Every 0.3 s the title moves one step through "Loading...", "Loading", "Loading." and
            // "Loading..", then starts over. Text outside this cycle stays as it is.
            if (timer >= 0.3f)
            {
                if (titleText.text == "Loading...")
                {
                    titleText.text = "Loading";
                }
                else if (titleText.text == "Loading")
                {
                    titleText.text = "Loading.";
                }
                else if (titleText.text == "Loading.")
                {
                    titleText.text = "Loading..";
                }
                else if (titleText.text == "Loading..")
                {
                    titleText.text = "Loading...";
                }
                timer = 0;
            }

            yield return null;
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private IEnumerator coroutineDownloadAssetBundle()
    {
        isDownloading = true;
        StartCoroutine(coroutineDownloadProgress());
        // Yielding on StartCoroutine waits for the download to end. Clearing isDownloading then
        // ends the progress loop, and doLoadLevel, which still sees COLORING_1, calls
        // loadColoring1.
        yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(urlColoring1,bundleVersion));
        isDownloading = false;
        doLoadLevel();
    }

    private IEnumerator coroutineDownloadProgress()
    {
        titleText.text = "Downloading...";

        float timer = 0;
        double _downloadProgress = 0;
        while (isDownloading)
        {
            // The display updates only while AssetBundleManager.downloader is set; until then the
            // dot timer does not advance.
            if (AssetBundleManager.downloader != null)
            {
                loadingSlider.value = AssetBundleManager.downloader.progress;
                _downloadProgress = Math.Round(AssetBundleManager.downloader.progress * 100);
                loadingText.text = _downloadProgress + "%";
                timer += Time.deltaTime;
                if (timer >= 0.3f)
                {
                    if (titleText.text == "Downloading...")
                    {
                        titleText.text = "Downloading";
                    }
                    else if (titleText.text == "Downloading")
                    {
                        titleText.text = "Downloading.";
                    }
                    else if (titleText.text == "Downloading.")
                    {
                        titleText.text = "Downloading..";
                    }
                    else if (titleText.text == "Downloading..")
                    {
                        titleText.text = "Downloading...";
                    }
                    timer = 0;
                }
            }
            yield return null;
        }
    }
}
