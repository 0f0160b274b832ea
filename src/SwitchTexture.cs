/*
 * Captures the marker from the camera view and uses it as a texture. While the image target is
 * tracked, Update projects the target's four corner children to screen pixels. When all four lie
 * inside the screen in the expected layout, the guide plane is hidden. takeCameraTexture then
 * grabs the screen, straightens the marker quad with an OpenCV perspective warp, and assigns the
 * result to every renderer under coloredObject that lacks DontColorThis. About one second of the
 * plane with the hijau texture follows, and then the hidden objects appear. The reset button
 * restores the starting state so that another capture can run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using Vuforia;
using OpenCVForUnity;

public class SwitchTexture : MonoBehaviour
{
    public Canvas canvas;

    /// <summary>
    /// Overwritten on each capture with the size of the area from the top-left corner to the
    /// screen's right and bottom edges.
    /// </summary>
    int extendW = 200;
    int extendH = 200;

    public GameObject imageTarget;
    private Button resetBtn;
    public GameObject[] hiddenObject; //object hidden bila belum terdeteksi marker
    public GameObject coloredObject; //object kena texture kamera
    private Renderer[] coloredObjects;

    private GameObject topLeft;
    private GameObject topRight;
    private GameObject downLeft;
    private GameObject downRight;

    private DefaultTrackableEventHandler trackable;

    /// <summary>
    /// Set when a capture starts; Update stops looking for the marker until initialState clears
    /// this flag.
    /// </summary>
    bool isCapture;

    Vector3 origin;
    Vector3 extent;

    Texture2D guiTexture;

    private GameObject plane;
    [SerializeField]
    private GameObject markerPlane;

    /// <summary>
    /// Set once the captured texture has been applied; Update then starts the countdown with the
    /// hijau plane.
    /// </summary>
    bool isReady = false;
    bool isShow = false;

    public Texture merah;
    public Texture hijau;

    /// <summary>
    /// Seconds the hijau plane has been shown; the result appears once this value reaches 1.
    /// </summary>
    float delay = 0;

    void Start ()
    {
        // The renderers are gathered first because initialState clears their textures.
        coloredObjects = coloredObject.GetComponentsInChildren<Renderer>();
        findGameObject();
        initialState();
        assignButton();

        // takeCameraTexture fades the UI through this CanvasGroup, so one is added if it is
        // missing.
        if(canvas.GetComponent<CanvasGroup>() == null)
        {
            canvas.gameObject.AddComponent<CanvasGroup>();
        }
    }

    void Update()
    {
        if (!isCapture)
        {
            // Screen coordinates grow rightward and upward from the bottom-left. The checks keep
            // each corner on its own side of the screen and make each top corner sit above the
            // opposite bottom corner. Any failed check shows the guide plane instead.
            if (trackable.isFound)
            {
                if (point(topLeft).x > 0)
                {
                    if (point(topLeft).y < Screen.height)
                    {
                        if (point(topRight).x < Screen.width)
                        {
                            if (point(topRight).y < Screen.height)
                            {
                                if (point(downLeft).x > 0)
                                {
                                    if (point(downLeft).y > 0)
                                    {
                                        if (point(downRight).x < Screen.width)
                                        {
                                            if (point(downRight).y > 0)
                                            {
                                                if (point(topLeft).y > point(downRight).y)
                                                {
                                                    if (point(topRight).y > point(downLeft).y)
                                                    {
                                                        plane.gameObject.SetActive(false);
                                                        // Started by name; setting isCapture in the same
                                                        // frame keeps later frames from starting another
                                                        // capture.
                                                        StartCoroutine("takeCameraTexture");
                                                        isCapture = true;
                                                        Debug.LogWarning("wololololo2");
                                                    }
                                                    else
                                                    {
                                                        plane.gameObject.SetActive(true);
                                                    }
                                                }
                                                else
                                                {
                                                    plane.gameObject.SetActive(true);
                                                }
                                            }
                                            else
                                            {
                                                plane.gameObject.SetActive(true);
                                            }
                                        }
                                        else
                                        {
                                            plane.gameObject.SetActive(true);
                                        }
                                    }
                                    else
                                    {
                                        plane.gameObject.SetActive(true);
                                    }
                                }
                                else
                                {
                                    plane.gameObject.SetActive(true);
                                }
                            }
                            else
                            {
                                plane.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            plane.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        plane.gameObject.SetActive(true);
                    }
                }
                else
                {
                    plane.gameObject.SetActive(true);
                }
            }
        }

        if (isReady)
        {
            // At 60 frames per second, for example, the plane shows for about 60 frames before the
            // result appears.
            if (delay < 1)
            {
                delay += Time.deltaTime;
                // The hijau texture replaces merah until initialState sets merah again.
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
        // Transform.Find returns null for a missing path, so each of these children must exist
        // under these exact names.
        resetBtn = canvas.transform.Find("GUI/HudAtas/ResetBtn").gameObject.GetComponent<Button>();
        topLeft = imageTarget.transform.Find("TopLeft").gameObject;
        topRight = imageTarget.transform.Find("TopRight").gameObject;
        downLeft = imageTarget.transform.Find("DownLeft").gameObject;
        downRight = imageTarget.transform.Find("DownRight").gameObject;
        
        plane = imageTarget.transform.Find("Plane").gameObject;
    }

    void assignButton()
    {
        resetBtn.onClick.AddListener(resetClick);
    }

    void initialState()
    {
        for (int i = 0; i < hiddenObject.Length; i++)
        {
            hiddenObject[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < coloredObjects.Length; i++)
        {
            // Renderers with DontColorThis keep their texture; the others are cleared until a
            // capture arrives.
            if(coloredObjects[i].GetComponent<DontColorThis>() == null)
            {
                coloredObjects[i].material.mainTexture = null;
            }
        }

        plane.gameObject.SetActive(false);
        plane.GetComponent<Renderer>().material.mainTexture = merah;

        if (markerPlane != null)
        {
            markerPlane.gameObject.SetActive(false);
        }

        // Clearing these flags lets Update look for the marker again.
        isCapture = false;
        isReady = false;
        isShow = false;
        delay = 0;
    }

    void resetClick()
    {
        initialState();
    }

    IEnumerator takeCameraTexture()
    {
        // The marker plane is shown and the UI is faded before the frame ends, so the screenshot
        // contains the plane and no buttons.
        if (markerPlane != null)
        {
            markerPlane.gameObject.SetActive(true);
        }

        canvas.GetComponent<CanvasGroup>().alpha = 0;

        // ReadPixels must run after rendering has finished, or it would read an unfinished frame.
        yield return new WaitForEndOfFrame();

        // The corners are projected again here, because the marker may have moved since Update
        // checked them.
        Vector3 worldToCameraTL = new Vector3(Camera.main.WorldToScreenPoint(topLeft.transform.position).x,
                    Camera.main.WorldToScreenPoint(topLeft.transform.position).y, 0);
        Vector3 worldToCameraTR = new Vector3(Camera.main.WorldToScreenPoint(topRight.transform.position).x,
            Camera.main.WorldToScreenPoint(topRight.transform.position).y, 0);
        Vector3 worldToCameraDL = new Vector3(Camera.main.WorldToScreenPoint(downLeft.transform.position).x,
            Camera.main.WorldToScreenPoint(downLeft.transform.position).y, 0);
        Vector3 worldToCameraDR = new Vector3(Camera.main.WorldToScreenPoint(downRight.transform.position).x,
            Camera.main.WorldToScreenPoint(downRight.transform.position).y, 0);

        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        
        t.ReadPixels(new UnityEngine.Rect(0, 0, Screen.width, Screen.height), 0, 0);
        t.Apply();

        if (markerPlane != null)
        {
            markerPlane.gameObject.SetActive(false);
        }

        // The UI and marker plane are restored right after the read, so they change for only the
        // captured frame.
        canvas.GetComponent<CanvasGroup>().alpha = 1;

        Mat SourceImageMat = new Mat(Screen.height, Screen.width, CvType.CV_8UC3);
        Mat DestImageMat = new Mat(Screen.height, Screen.width, CvType.CV_8UC3);
        Utils.texture2DToMat(t, SourceImageMat);
        // The screenshot is in the mat now, so its texture is freed.
        Destroy(t);

        Mat sourceMat = new Mat();
        Mat destMat = new Mat();

        // Unity's screen y counts up from the bottom while image rows count down from the top, so
        // each y becomes Screen.height minus y.
        int TLx = (int)(worldToCameraTL.x);
        int TLy = (int)(Screen.height - worldToCameraTL.y);

        int TRx = (int)(worldToCameraTR.x);
        int TRy = (int)(Screen.height - worldToCameraTR.y);

        int DLx = (int)(worldToCameraDL.x);
        int DLy = (int)(Screen.height - worldToCameraDL.y);

        int DRx = (int)(worldToCameraDR.x);
        int DRy = (int)(Screen.height - worldToCameraDR.y);

        // Example: on a 1920 by 1080 screen with the top-left corner at (400, 900), TLx is 400 and
        // TLy is 180. That gives extendW 1520 and extendH 900, so the target rectangle runs from
        // (400, 180) to the screen's bottom-right corner.
        extendH = Screen.height - TLy;
        extendW = Screen.width - TLx;

        Debug.Log("H: " + extendH + ", W:" + extendW);

        // Source corners run clockwise from top-left in the same order as the destination corners,
        // so each marker corner maps to the matching rectangle corner.
        sourceMat.push_back(vec2toMatV(new Vector2(TLx, TLy)));
        sourceMat.push_back(vec2toMatV(new Vector2(TRx, TRy)));
        sourceMat.push_back(vec2toMatV(new Vector2(DRx, DRy)));
        sourceMat.push_back(vec2toMatV(new Vector2(DLx, DLy)));

        destMat.push_back(vec2toMatV(new Vector2(TLx, TLy)));
        destMat.push_back(vec2toMatV(new Vector2(TLx + extendW, TLy)));

        destMat.push_back(vec2toMatV(new Vector2(TLx + extendW, TLy + extendH)));
        destMat.push_back(vec2toMatV(new Vector2(TLx, TLy + extendH)));

        // The warp straightens the marker quad into that rectangle within a screen-sized output.
        Mat transformMat = Imgproc.getPerspectiveTransform(sourceMat, destMat);
        Imgproc.warpPerspective(SourceImageMat, DestImageMat, transformMat, DestImageMat.size());

        // The crop region ends exactly at the screen edges, so it stays inside DestImageMat.
        OpenCVForUnity.Rect roi = new OpenCVForUnity.Rect(TLx, TLy, extendW, extendH);
        Mat croppedImageMat = new Mat(DestImageMat, roi);
        
        Mat resizedImageMat = new Mat();

        // newSize equals the crop size, so the resized mat keeps the crop's dimensions.
        Size newSize = new Size(extendW, extendH);
        Imgproc.resize(croppedImageMat, resizedImageMat, newSize);

        // The previous capture's result is freed before the new one replaces it.
        Destroy(guiTexture);
        guiTexture = new Texture2D(resizedImageMat.cols(), resizedImageMat.rows(), TextureFormat.RGB24, false);
        Utils.matToTexture2D(resizedImageMat, guiTexture);
        // The full-screen mats are freed once the texture holds the result.
        SourceImageMat.release();
        DestImageMat.release();
        croppedImageMat.release();
        resizedImageMat.release();
        
        for (int i = 0; i < coloredObjects.Length; i++)
        {
            if (coloredObjects[i].GetComponent<DontColorThis>() == null)
            {
                coloredObjects[i].material.mainTexture = guiTexture;
            }
        }

        // Update sees this flag on the next frame and starts the hijau countdown.
        isReady = true;
    }

    public UnityEngine.Rect boundToScreenRect()
    {
        origin = new Vector3(Camera.main.WorldToScreenPoint(topLeft.transform.position).x,
                    Camera.main.WorldToScreenPoint(topLeft.transform.position).y, 0);
        extent = new Vector3(Camera.main.WorldToScreenPoint(downRight.transform.position).x,
            Camera.main.WorldToScreenPoint(downRight.transform.position).y, 0);

        // Builds a rectangle with a bottom-left origin from the top-left and bottom-right corners.
        // With top-left at (400, 900) and bottom-right at (1500, 200), the result is x 400, y 200,
        // width 1100, height 700. Both points are also stored in origin and extent.
        return new UnityEngine.Rect(origin.x, extent.y, extent.x - origin.x, Screen.height - extent.y - (Screen.height - origin.y));
    }

    public Vector3 point(GameObject go)
    {
        // The z value holds depth; the callers here use only x and y.
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    public static Mat vec2toMatV(Vector2 vec2)
    {
        // One 1 by 2 float row per point; stacking four rows with push_back gives the 4 by 2 point
        // list passed to getPerspectiveTransform.
        Mat matV = new Mat(1, 2, CvType.CV_32FC1);
        matV.put(0, 0, vec2.x);
        matV.put(0, 1, vec2.y);

        return matV;
    }

    public void showResult()
    {
        for (int i = 0; i < hiddenObject.Length; i++)
        {
            hiddenObject[i].gameObject.SetActive(true);
        }
    }

    public bool isDoneCapturing()
    {
        // True from the moment a capture starts, before the texture is ready; isReady marks
        // completion.
        return isCapture;
    }
}
