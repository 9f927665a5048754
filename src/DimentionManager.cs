/*
 * Drives an escalator dimension sheet. SetAngle, SetWidth and the rise input handlers store the
 * current angle, width and rise in fields and write derived measurements into UI Text fields. Each
 * of them ends in SetLoad, which recomputes support loads and transport figures from those three
 * values through linear formulas chosen by angle and width. Only angles 30 and 35 and widths 600,
 * 800 and 1000 have formulas; other values yield 0. SetEco and SetEnegryA toggle badge images, and
 * SaveDimentionSheet changes the canvas scaling, saves a cropped camera render as a JPG on Android
 * storage and shows a confirmation popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class DimentionManager : MonoBehaviour
{
    public Canvas canvas;

    /// <summary>
    /// Current selection read by SetLoad. The defaults of 30°, 1000 wide and 4500 rise hold until
    /// the matching setter or rise handler runs.
    /// </summary>
    int angle=30;
    int width=1000;
    float speed = 0.5f;
    int rise = 4500;
    /// <summary>
    /// Segment lengths per angle, suffixed 30 or 35. Begin, end and bottom values are fixed.
    /// ChangeRise recomputes the middle and total ones, and the defaults already equal its result
    /// for rise 4500: 4500 × 1.732 = 7794 and 7794 + 2227 + 2482 = 12503.
    /// </summary>
    int _lenghtTopBegin30 = 2227;
    int _lenghtTopBegin35 = 2261;
    int _lengthTopMiddle30 = 7794;
    int _lengthTopMiddle35 = 6426;
    int _lengthTopTotal30 = 12503;
    int _lengthTopTotal35 = 11229;
    int _lenghtTopEnd30 = 2482;
    int _lenghtTopEnd35 = 2542;

    int _lenghtBottomBegin30 = 2246;
    int _lenghtBottomBegin35 = 2389;
    int _lenghtBottomSpace30 = 4300;
    int _lenghtBottomSpace35 = 4100;
    int _lenghtBottomEnd30 = 2383;
    int _lenghtBottomEnd35 = 2334;
    


    //save features
    public bool makeScreenshot;

    public Color customGrey;
    public Color customRed;

    public InputField RiseText;
    public Slider RiseSlider;
    public Text[] LoadBottom;
    public Text[] LoadTop;
    public Text[] TotalLenght;
    public Text LenghtTopBegin;
    public Text LenghtTopMiddle;
    public Text LenghtTopEnd;
    public Text LenghtTopSpace;
    public Text LenghtBottomEnd;
    public Text LenghtBottomBegin;
    public Text LenghtBottomSpace;
    public Text StepHeight;
    public Text BallustradeHeight;
    public Text DeckingHeight;
    public Text Angle;
    public Text Height;
    public Text WidthA;
    public Text WidthB;
    public Text WidthC;
    public Text WidthD;
    public Text WidthE;
    public Text TransportLoad;
    public Text TransportLenght;
    public Text TransportH1;
    public Text TransportH2;
    public Text TransportWidth;
    public Text Capacity;
    public Text MotorRating;
    public Text NormalCurrent;
    public Text DirectStream;
    /// <summary>
    /// Badge pairs. In SetEco and SetEnegryA, index 0 is the regular image and index 1 the
    /// alternative, and each handled mode shows one image of each pair.
    /// </summary>
    public Image[] EcoPremium;
    public Image[] EcoPlus;
    public Image[] EnergyA;
    public GameObject Popup;
    // Use this for initialization
    void Start()
    {
        // The canvas is found here, so Start must have run before SaveDimentionSheet uses its
        // CanvasScaler.
        canvas = GetComponentInParent<Canvas>();
    }

    /// <summary>
    /// Each angle and width pair maps rise linearly to a rounded load. For example, 30°, 1000 and
    /// rise 4500 give 0.008666666 × 4500 + 29 = 68. Unlisted angles or widths fall through to 0.
    /// </summary>
    public int ReturnTransportLoad(int _angle, int _width, int _rise) {
        switch (_angle) {
            case 30:
                switch (_width) {
                    case 600:
                        return Mathf.RoundToInt((0.066666666f / 10) * _rise + 32);
                    case 800:
                        return Mathf.RoundToInt((0.07f / 10) * _rise + 34);
                    case 1000:
                        return Mathf.RoundToInt((0.08666666f / 10) * _rise + 29);

                }
                break;
            case 35:
                switch (_width) {
                    case 600:
                        return Mathf.RoundToInt((0.056666667f / 10) * _rise + 32);
                    case 800:
                        return Mathf.RoundToInt((0.06f / 10) * _rise + 34);
                    case 1000:
                        return Mathf.RoundToInt((0.063333334f / 10) * _rise + 36);
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// Same linear scheme with its own coefficients; SetLoad shows this value as the top load. For
    /// example, 35°, 800 and rise 4500 give 0.006 × 4500 + 29 = 56. Unlisted combinations give 0.
    /// </summary>
    public int ReturnLoadR1(int _angle,int _width, int _rise) {
        switch (_angle) {
            case 30:
                switch (_width) {
                    case 600:
                        return Mathf.RoundToInt((0.056666667f / 10) * _rise + 27);
                    case 800:
                        return Mathf.RoundToInt((0.07f / 10) * _rise + 29);
                    case 1000:
                        return Mathf.RoundToInt((0.09666666f / 10) * _rise + 28);
                        
                }
                break;
            case 35:
                switch (_width) {
                    case 600:
                        return Mathf.RoundToInt((0.05f / 10) * _rise + 26);
                    case 800:
                        
                        return Mathf.RoundToInt((0.06f / 10) * _rise + 29);
                    case 1000:
                        return Mathf.RoundToInt((0.07f / 10) * _rise + 32);
                        
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// Bottom-load counterpart of ReturnLoadR1. For example, 30°, 1000 and rise 4500 give 0.0093333
    /// × 4500 + 23 = 65.
    /// </summary>
    public int ReturnLoadR2(int _angle, int _width, int _rise)
    {
        switch (_angle)
        {
            case 30:
                switch (_width)
                {
                    case 600:
                        return Mathf.RoundToInt((0.06f / 10) * _rise + 20);
                    case 800:
                        return Mathf.RoundToInt((0.066666667f / 10) * _rise + 25);
                    case 1000:
                        return Mathf.RoundToInt((0.093333333f / 10) * _rise + 23);

                }
                break;
            case 35:
                switch (_width)
                {
                    case 600:
                        return Mathf.RoundToInt((0.05f / 10) * _rise + 20);
                    case 800:

                        return Mathf.RoundToInt((0.06f / 10) * _rise + 23);
                    case 1000:
                        return Mathf.RoundToInt((0.07f / 10) * _rise + 26);

                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// The formula is chosen by the stored angle field set through SetAngle. At rise 4500 this
    /// gives 2850 for 30° and 2935 for 35°, and 0 for any other angle.
    /// </summary>
    public int ReturnHeight(int _angle, int _rise)
    {

        switch (angle)
        {
            case 30:
                return Mathf.RoundToInt(0.033333335f * _rise + 2700);
            case 35:
                return Mathf.RoundToInt(0.043333333f * _rise + 2740);
        }

        return 0;
    }

    /// <summary>
    /// Also keyed on the stored angle field. For example, 30° and rise 4500 give 1.9866667 × 4500 +
    /// 4870 = 13810.
    /// </summary>
    public int ReturnLength(int _angle, int _rise)
    {

        switch (angle)
        {
            case 30:
                return Mathf.RoundToInt(1.9866667f * _rise + 4870);
            case 35:
                return Mathf.RoundToInt(1.7333333f * _rise + 4870);

        }

        return 0;
    }


    /// <summary>
    /// Greys every child of the button's parent, the button included, then paints the button red,
    /// so one button in the group stays highlighted. Each child needs an Image.
    /// </summary>
    public void SetActiveButton(Button button) {
        for(int i = 0; i< button.transform.parent.childCount; i++) {
            button.transform.parent.GetChild(i).GetComponent<Image>().color = customGrey;
        }
        button.GetComponent<Image>().color = customRed;
    }

    /// <summary>
    /// Stores the angle and shows it with a degree sign. For 30 or 35 it also fills in fixed
    /// heights and that angle's segment lengths; any other angle leaves those texts as they were.
    /// </summary>
    public void SetAngle(int angle)
    {
        this.angle = angle;
        Angle.text = this.angle.ToString()+"°";
        
        switch (angle) {
            case 30:
                StepHeight.text = "200";
                BallustradeHeight.text = "870\n(786)";
                DeckingHeight.text = "903";
            
                LenghtTopSpace.text = "3894";
                TotalLenght[0].text = _lengthTopTotal30.ToString()+" ± 5";
                TotalLenght[1].text = _lengthTopTotal30.ToString() + " ± 5";
                LenghtTopBegin.text = _lenghtTopBegin30.ToString();
                LenghtTopMiddle.text = _lengthTopMiddle30.ToString();
                LenghtTopEnd.text = _lenghtTopEnd30.ToString();
                LenghtBottomBegin.text = _lenghtBottomBegin30.ToString();
                LenghtBottomSpace.text = _lenghtBottomSpace30.ToString();
                LenghtBottomEnd.text = _lenghtBottomEnd30.ToString();

                break;
            case 35:
                StepHeight.text = "229";
                BallustradeHeight.text = "850\n(786)";
                DeckingHeight.text = "923";
                LenghtTopSpace.text = "3285";
                TotalLenght[0].text = _lengthTopTotal35.ToString() + " ± 5";
                TotalLenght[1].text = _lengthTopTotal35.ToString() + " ± 5";
                LenghtTopBegin.text = _lenghtTopBegin35.ToString();
                LenghtTopMiddle.text = _lengthTopMiddle35.ToString();
                LenghtTopEnd.text = _lenghtTopEnd35.ToString();
                LenghtBottomBegin.text = _lenghtBottomBegin35.ToString();
                LenghtBottomSpace.text = _lenghtBottomSpace35.ToString();
                LenghtBottomEnd.text = _lenghtBottomEnd35.ToString();
                break;

        }

        // Loads and transport figures depend on the angle, so they are refreshed last.
        SetLoad();
    }

    /// <summary>
    /// Stores the width and derives the other widths as fixed offsets. For example, 800 gives B
    /// 950, C 1094, D 1265 and E 1330, a transport width of 1265 and a capacity of 4800/h.
    /// </summary>
    public void SetWidth(int _width)
    {
        width = _width;
        WidthA.text = width.ToString();
        WidthB.text = (width+150).ToString();
        WidthC.text = (width + 294).ToString();
        WidthD.text = (width + 465).ToString();
        WidthE.text = (width + 530).ToString();

        TransportWidth.text = WidthD.text;
        Capacity.text = (width*6).ToString() +"/h";

        SetLoad();
    }

    /// <summary>
    /// Slider callback: shows the raw float in the input field, then applies the rounded value as
    /// the rise.
    /// </summary>
    public void ChangeInput(float value)
    {
        RiseText.text = value.ToString();
        ChangeRise(Mathf.RoundToInt(value));
    }

    /// <summary>
    /// Input-field callback. Text that does not parse as an integer keeps the current rise, and the
    /// result is clamped to 3000–6000, so "7000" becomes 6000 and "abc" keeps the previous rise.
    /// </summary>
    public void ChangeSlider(string text)
    {
        int temp;
        if (!int.TryParse(text, out temp))
            temp = rise;

        if (temp < 3000)
            temp = 3000;

        if (temp > 6000)
            temp = 6000;
        
        // Moves the slider to the clamped value before applying it, keeping both controls in step.
        RiseSlider.value = temp;
        ChangeRise(temp);
    }

    /// <summary>
    /// Only the top middle and total lengths scale with rise. Both angles' values are recomputed,
    /// so a later SetAngle shows current numbers, but only the active angle's labels are written.
    /// For example, rise 5000 at 30° gives a middle of 8660 and a total of 8660 + 2227 + 2482 =
    /// 13369.
    /// </summary>
    public void ChangeRise(int rise) {
        this.rise = rise;

        _lengthTopMiddle30 = Mathf.RoundToInt(this.rise * 1.732f);
        _lengthTopMiddle35 = Mathf.RoundToInt(this.rise * 1.428f);
        
        _lengthTopTotal30 = _lengthTopMiddle30 + _lenghtTopBegin30 + _lenghtTopEnd30;
        _lengthTopTotal35 = _lengthTopMiddle35 + _lenghtTopBegin35 + _lenghtTopEnd35;

        switch (angle)
        {
            case 30:
                TotalLenght[0].text = _lengthTopTotal30.ToString() + " ± 5";
                TotalLenght[1].text = _lengthTopTotal30.ToString() + " ± 5";
                LenghtTopBegin.text = _lenghtTopBegin30.ToString();
                LenghtTopMiddle.text = _lengthTopMiddle30.ToString();
                LenghtTopEnd.text = _lenghtTopEnd30.ToString();
                break;
            case 35:
                TotalLenght[0].text = _lengthTopTotal35.ToString() + " ± 5";
                TotalLenght[1].text = _lengthTopTotal35.ToString() + " ± 5";
                LenghtTopBegin.text = _lenghtTopBegin35.ToString();
                LenghtTopMiddle.text = _lengthTopMiddle35.ToString();
                LenghtTopEnd.text = _lenghtTopEnd35.ToString();
                break;
        }
        
        Height.text = this.rise+" ± 5";
        SetLoad();
    }

    /// <summary>
    /// Every value is recomputed from the current angle, width and rise. The first transport height
    /// is the second minus 770, so 30° at rise 4500 shows 2080 and 2850.
    /// </summary>
    public void SetLoad() {
        LoadBottom[0].text = ReturnLoadR2(angle,width,rise).ToString() + " kN";
        LoadBottom[1].text = ReturnLoadR2(angle,width,rise).ToString() + " kN";
        LoadTop[0].text = ReturnLoadR1(angle,width,rise).ToString() + " kN";
        LoadTop[1].text = ReturnLoadR1(angle,width,rise).ToString() + " kN";

        TransportH1.text = (ReturnHeight(angle,rise)-770).ToString();
        TransportH2.text = ReturnHeight(angle, rise).ToString();
        TransportLoad.text = ReturnTransportLoad(angle,width,rise).ToString()+" kN";
        TransportLenght.text = ReturnLength(angle,rise).ToString();
    }

    /// <summary>
    /// The mode encodes two switches: modes 1 and 3 show the active EcoPremium image, and modes 2
    /// and 3 show the second EcoPlus image. Other values change nothing.
    /// </summary>
    public void SetEco(int mode) {
        switch(mode)
        {
            case 0:
                EcoPremium[0].gameObject.SetActive(true);
                EcoPremium[1].gameObject.SetActive(false);
                EcoPlus[0].gameObject.SetActive(true);
                EcoPlus[1].gameObject.SetActive(false);
                //show ecopremium regular + normal
            break;
            case 1:
                EcoPremium[0].gameObject.SetActive(false);
                EcoPremium[1].gameObject.SetActive(true);
                EcoPlus[0].gameObject.SetActive(true);
                EcoPlus[1].gameObject.SetActive(false);

                //show ecopremium active + normal
            break;
            case 2:
                EcoPremium[0].gameObject.SetActive(true);
                EcoPremium[1].gameObject.SetActive(false);
                EcoPlus[0].gameObject.SetActive(false);
                EcoPlus[1].gameObject.SetActive(true);
                //show ecopremium regular + ecoplus
            break;
            case 3:
                EcoPremium[0].gameObject.SetActive(false);
                EcoPremium[1].gameObject.SetActive(true);
                EcoPlus[0].gameObject.SetActive(false);
                EcoPlus[1].gameObject.SetActive(true);
                //show ecopremium active + ecoplus
            break;
            }
    }

     /// <summary>
     /// Only mode 3 shows the second EnergyA image. Modes 0–2 show the first, and other values
     /// change nothing.
     /// </summary>
     public void SetEnegryA(int mode) {
        switch(mode) {
            case 0:
            EnergyA[0].gameObject.SetActive(true);
            EnergyA[1].gameObject.SetActive(false);
            //show regular
            break;
            case 1:
            //show regular
            EnergyA[0].gameObject.SetActive(true);
            EnergyA[1].gameObject.SetActive(false);

            break;
            case 2:
            //show regular
            EnergyA[0].gameObject.SetActive(true);
            EnergyA[1].gameObject.SetActive(false);

            break;
            case 3:
            EnergyA[0].gameObject.SetActive(false);
            EnergyA[1].gameObject.SetActive(true);
            //show energy a
            break;
            
            }
    }
    /// <summary>
    /// Switches the canvas scaler to match height against a 2048 × 2688 reference for the capture.
    /// The coroutine does the rendering and then restores the scaler settings.
    /// </summary>
    public void SaveDimentionSheet(GameObject sheet)
    {
        canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(2048, 2688);
        StartCoroutine(SaveScreenshot());
    }
    /// <summary>
    /// Waits for the end of the frame, renders the main camera into a 2048 × 1536 render texture,
    /// and reads a (width − 940) × (height − 190) = 1108 × 1346 region at offset (470, 70).
    /// </summary>
    public IEnumerator SaveScreenshot() {
        yield return new WaitForEndOfFrame();
        Camera cam = Camera.main;
        int width = 2048;
        int height = 1536;
        RenderTexture rt = new RenderTexture(width, height, 24); 
        cam.targetTexture = rt;
        Texture2D screenShot = new Texture2D(width-940, height-190, TextureFormat.RGB24, false);
        cam.Render();
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(470, 70, width-940, height-190), 0, 0);
        // Camera output and canvas scaling are restored right after the pixel read, before any
        // file work.
        cam.targetTexture = null;
        canvas.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(2048, 1536);
        RenderTexture.active = null;
        // Runtime-created textures are not freed automatically, so the render texture, and the
        // texture after encoding, are destroyed explicitly.
        Destroy(rt);
        string filename = "Jalvaro S9300 Dimention Sheet " + DateTime.Now.ToString("yyyy-MM-dd-HHmmss")+".jpg";
        var bytes = screenShot.EncodeToJPG();
        Destroy(screenShot);
        // Writes under the DCIM camera folder, creating it if needed. This path and the Java calls
        // below work only on Android.
        string destination = "/sdcard/DCIM/Camera/";
        string filePath = destination + filename;
        if (!Directory.Exists(destination))
        {
            Directory.CreateDirectory(destination);
        }
        File.WriteAllBytes(filePath, bytes);
        // Announces the file through a media-scanner broadcast and MediaScannerConnection.scanFile
        // so the gallery lists it, and asks the OS to open it.
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePath);
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", new object[2] { "android.intent.action.MEDIA_SCANNER_SCAN_FILE", uriObject });
        currentActivity.Call("sendBroadcast", intentObject);
        Application.OpenURL(filePath);
        AndroidJavaClass classType = new AndroidJavaClass("android.media.MediaScannerConnection");
        classType.CallStatic("scanFile", currentActivity, new string[] { filePath }, new string[] { "image/jpg" }, null);

        File.WriteAllBytes(filePath,bytes);
        // Reports success through the first Text found in the popup.
        Popup.GetComponentInChildren<Text>().text = "Successfully saved to the Gallery";
        Popup.SetActive(true);
    }
}
