/*
 * Captures the region of the camera image framed by a tracked Vuforia target and turns it into a
 * texture. While the target is found and its corner markers project inside the screen, Update
 * hides the plane and starts takeCameraTexture once. At the end of that frame, the coroutine reads
 * the screen and uses OpenCV to warp the quadrilateral between the corners into a square. It then
 * crops the square and assigns it to every renderer under coloredObject. After that, Update shows
 * the plane with hijau for about a second and then activates hiddenObject. The reset button calls
 * initialState, which clears this state and allows a new capture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using OpenCVForUnity;
using UnityEngine.UI;
using Vuforia;
using Rect = UnityEngine.Rect;

public class SwitchTexture4 : MonoBehaviour
{
    public Canvas canvas;

    public GameObject imageTarget;

    private Button showCaptureBtn;
    private Button resetBtn;

    public GameObject[] hiddenObject;
    public GameObject coloredObject;
    /// <summary>
    /// Filled in initialState from coloredObject's children; each one receives the captured
    /// texture.
    /// </summary>
    private Renderer[] coloredObjects;

    /// <summary>
    /// Children of imageTarget found by name; their screen projections give the source corners of
    /// the warp.
    /// </summary>
    private GameObject topLeft;
    private GameObject topRight;
    private GameObject downLeft;
    private GameObject downRight;

    private DefaultTrackableEventHandler trackable;

    /// <summary>
    /// isPress toggles the OnGUI preview, and isCapture stops a second capture until reset.
    /// </summary>
    private bool isPress;
    private bool isCapture;

    private Vector3 origin;
    private Vector3 extent;

    private Texture2D guiTexture;

    private GameObject plane;

    private bool isReady;
    /// <summary>
    /// isReady is set by the coroutine when the texture is assigned, and isShow makes showResult
    /// run only once.
    /// </summary>
    private bool isShow;

    public Texture merah;
    public Texture hijau;

    /// <summary>
    /// Seconds counted after capture. The plane shows hijau while this is below 1, which is about
    /// 60 frames at 60 fps.
    /// </summary>
    private float delay;

    int extendW = 200;
    int extendH = 200;



    /// <summary>
    /// findGameObject must run first, because initialState uses plane and assignButton uses the
    /// buttons it finds.
    /// </summary>
    void Start()
    {
        findGameObject();
        initialState();
        assignButton();
    }

    void Update()
    {
        Debug.Log(boundToScreenRect());
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (!isCapture && trackable.isFound)
        {
            // Screen y grows upward. Each corner is checked against the screen edges it lies near,
            // and the last two tests require the top corners to be above the opposite bottom
            // corners. On a 1920x1080 screen, TL (300,900) and DR (1500,200) pass.
            if (point(topLeft).x > 0 && point(topLeft).y < Screen.height &&
           point(topRight).x < Screen.width && point(topRight).y < Screen.height &&
            point(downLeft).x > 0 && point(downLeft).y > 0 &&
            point(downRight).x < Screen.width && point(downRight).y > 0 &&
            point(topLeft).y > point(downRight).y &&
            point(topRight).y > point(downLeft).y)
            {
                // The plane is hidden in the same frame the coroutine starts, so the frame read at
                // end of frame does not contain it.
                plane.gameObject.SetActive(false);
                StartCoroutine("takeCameraTexture");
                isCapture = true;
                Debug.LogWarning("wololololo2");
            }
            else
            {
			    // While the corners are out of bounds, the plane stays visible with the texture
			    // set in initialState.
			    plane.gameObject.SetActive(true);
            }
        }

        if (isReady)
        {
            if (delay < 1)
            {
                delay += Time.deltaTime;
                plane.GetComponent<Renderer>().material.mainTexture = hijau;
                plane.gameObject.SetActive(true);
            }
            else
            {
                if (!isShow)
                {
                    plane.gameObject.SetActive(false);
                    showResult();
                    isShow = true;
                }
            }

        }
    }

    void findGameObject()
    {
        trackable = imageTarget.GetComponent<DefaultTrackableEventHandler>();
        showCaptureBtn = canvas.transform.Find("ShowCaptureBtn").gameObject.GetComponent<Button>();
        resetBtn = canvas.transform.Find("ResetBtn").gameObject.GetComponent<Button>();

        topLeft = imageTarget.transform.Find("TopLeft").gameObject;
        topRight = imageTarget.transform.Find("TopRight").gameObject;
        downLeft = imageTarget.transform.Find("DownLeft").gameObject;
        downRight = imageTarget.transform.Find("DownRight").gameObject;

        plane = imageTarget.transform.Find("Plane").gameObject;
    }

    void assignButton()
    {
        showCaptureBtn.onClick.AddListener(() => showCaptureClick());
        resetBtn.onClick.AddListener(() => resetClick());
    }

    void OnGUI()
    {
        if (isPress)
        {
            GUI.Box(new Rect(0, 0, 1000, 707), guiTexture);
            
        }
    }

    /// <summary>
    /// Used both at start and on reset. Setting isCapture to false lets Update capture again the
    /// next time the target is in view.
    /// </summary>
    void initialState()
    {
        coloredObjects = coloredObject.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < hiddenObject.Length; i++)
        {
            hiddenObject[i].gameObject.SetActive(false);
        }

        for (int j = 0; j < coloredObjects.Length; j++)
        {
            coloredObjects[j].material.mainTexture = null;
        }

        plane.gameObject.SetActive(false);
        plane.GetComponent<Renderer>().material.mainTexture = merah;

        isCapture = false;
        isPress = false;
        isReady = false;
        isShow = false;
        delay = 0.0f;
    }

    void showCaptureClick()
    {
        if (!isPress)
        {
            isPress = true;
        }
        else
        {
            isPress = false;
        }
    }

    void resetClick()
    {
        initialState();
    }

    IEnumerator takeCameraTexture()
    {
        // ReadPixels must run after the frame has finished rendering, so the coroutine waits for
        // the end of the frame first.
        yield return new WaitForEndOfFrame();

        // Corners are projected to screen pixels and z is dropped.
        Vector3 worldToCameraTL = new Vector3(Camera.main.WorldToScreenPoint(topLeft.transform.position).x, Camera.main.WorldToScreenPoint(topLeft.transform.position).y, 0);
        Vector3 worldToCameraTR = new Vector3(Camera.main.WorldToScreenPoint(topRight.transform.position).x, Camera.main.WorldToScreenPoint(topRight.transform.position).y, 0);
        Vector3 worldToCameraDL = new Vector3(Camera.main.WorldToScreenPoint(downLeft.transform.position).x, Camera.main.WorldToScreenPoint(downLeft.transform.position).y, 0);
        Vector3 worldToCameraDR = new Vector3(Camera.main.WorldToScreenPoint(downRight.transform.position).x, Camera.main.WorldToScreenPoint(downRight.transform.position).y, 0);


        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        t.Apply();

        Mat SourceImageMat = new Mat(Screen.height, Screen.width, CvType.CV_8UC3);
        Mat DestImageMat = new Mat(Screen.height, Screen.width, CvType.CV_8UC3);

        Utils.texture2DToMat(t, SourceImageMat);
        Destroy(t);

        Mat sourceMat = new Mat();
        Mat destMat = new Mat();

        //s1--s2 
        //|   |
        //s4--s3
        int TLx = (int)worldToCameraTL.x;
        // Screen y counts from the bottom, so subtracting it from Screen.height gives a row
        // counted from the top. With a height of 1080, y 900 becomes row 180.
        int TLy = (int)(Screen.height - worldToCameraTL.y);

        int TRx = (int)worldToCameraTR.x;
        int TRy = (int)(Screen.height - worldToCameraTR.y);

        int DLx = (int)worldToCameraDL.x;
        int DLy = (int)(Screen.height - worldToCameraDL.y);

        int DRx = (int)worldToCameraDR.x;
        int DRy = (int)(Screen.height - worldToCameraDR.y);

        extendH = Mathf.Min(Screen.height - TLy, Screen.width - TLx);
        // The output is a square whose side is the distance from the top-left corner to the bottom
        // edge. For example, with a height of 1080 and the corner at screen y 800, TLy is 280 and
        // the side is 800. Where the right edge is nearer, the side is cut to that distance, so the
        // crop at TLx fits inside Screen.width.
        extendW = extendH;

        Debug.LogError(Screen.height - TLy);

        canvas.transform.Find("Text").GetComponent<Text>().text = (extendH).ToString();

        // getPerspectiveTransform pairs points by index, so the source order TL, TR, DR, DL must
        // match the destination order below.
        sourceMat.push_back(vec2toMatV(new Vector2(TLx, TLy)));
        sourceMat.push_back(vec2toMatV(new Vector2(TRx, TRy)));
        sourceMat.push_back(vec2toMatV(new Vector2(DRx, DRy)));
        sourceMat.push_back(vec2toMatV(new Vector2(DLx, DLy)));

        // The destination is an axis-aligned square with its top-left corner left at TLx, TLy, so
        // the warp straightens the target in place.
        destMat.push_back(vec2toMatV(new Vector2(TLx, TLy)));
        destMat.push_back(vec2toMatV(new Vector2(TLx + extendW, TLy)));
        destMat.push_back(vec2toMatV(new Vector2(TLx + extendW, TLy + extendH)));
        destMat.push_back(vec2toMatV(new Vector2(TLx, TLy + extendH)));

        Mat transformMat = Imgproc.getPerspectiveTransform(sourceMat, destMat);
        // The output keeps the full screen size, and the square is cut from it by roi below.
        Imgproc.warpPerspective(SourceImageMat, DestImageMat, transformMat, DestImageMat.size());

        OpenCVForUnity.Rect roi = new OpenCVForUnity.Rect(TLx, TLy, extendW, extendH);
        // The ROI Mat is a view into DestImageMat, not a separate image.
        Mat croppedImageMat = new Mat(DestImageMat, roi);
        Mat resizedImageMat = new Mat();

        Size newSize = new Size(extendW, extendH);
        // newSize equals the crop size, so this writes the crop into its own Mat without scaling
        // it.
        Imgproc.resize(croppedImageMat, resizedImageMat, newSize);

        // The previous capture's texture is destroyed before it is replaced, so repeated captures
        // after reset do not keep old textures.
        Destroy(guiTexture);
        guiTexture = new Texture2D(resizedImageMat.cols(), resizedImageMat.rows(), TextureFormat.RGB24, false);
        Utils.matToTexture2D(resizedImageMat, guiTexture);
        SourceImageMat.release();
        DestImageMat.release();
        croppedImageMat.release();
        resizedImageMat.release();

        // All renderers share this single texture instance.
        for (int i = 0; i < coloredObjects.Length; i++)
        {
            coloredObjects[i].material.mainTexture = guiTexture;
        }
        // Starts the hijau delay in Update, which then leads to showResult.
        isReady = true;

        System.IO.File.WriteAllBytes(Application.dataPath + "/ass.png", guiTexture.EncodeToPNG());
    }

    /// <summary>
    /// Builds a rect from the top-left and bottom-right corners. Its height reduces to TL.y minus
    /// DR.y, so TL (300,900) and DR (1500,200) give Rect(300,200,1200,700).
    /// </summary>
    public Rect boundToScreenRect()
    {
        origin = new Vector3(Camera.main.WorldToScreenPoint(topLeft.transform.position).x, Camera.main.WorldToScreenPoint(topLeft.transform.position).y, 0);
        extent = new Vector3(Camera.main.WorldToScreenPoint(downRight.transform.position).x, Camera.main.WorldToScreenPoint(downRight.transform.position).y, 0);

        return new Rect(origin.x, extent.y, extent.x - origin.x, (Screen.height - extent.y) - (Screen.height - origin.y));
    }

    public Vector3 point(GameObject go)
    {
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>
    /// Each call makes one 1x2 float row of x and y. Four push_back calls stack these rows into the
    /// four points the transform takes.
    /// </summary>
    public static Mat vec2toMatV(Vector2 vec2)
    {
        Mat mat = new Mat(1, 2, CvType.CV_32FC1);
        mat.put(0, 0, new double[] { vec2.x });
        mat.put(0, 1, new double[] { vec2.y });
        return mat;
    }

    public void showResult()
    {
        for (int i = 0; i < hiddenObject.Length; i++)
        {
            hiddenObject[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Becomes true when Update starts the coroutine, before the texture is ready, and stays true
    /// until reset.
    /// </summary>
    public bool isDoneCapturing()
    {
        return isCapture;
    }

}
