/*
 * Keeps one local copy of a file, named by localPath, in the app's persistent brochures or videos
 * folder, downloads it on request, and opens or plays it. Start creates both folders and marks the
 * file as downloaded if a copy is already in either one. DownloadPDF and DownloadVideo check
 * reachability, store the tapped object in obj and start the DownloadFile coroutine, which reads
 * obj's children across frames to show progress, so obj must be set before the download starts.
 * PlayVideo points videoCamera's VideoPlayer at the local file, and EndReached hides the camera
 * and controller when the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Video;

public class FileManager : MonoBehaviour
{
    /// <summary>
    /// Relative file name used for both folders and the server paths, e.g. "a.pdf" is saved as
    /// persistentDataPath + "/brochures/a.pdf".
    /// </summary>
    public string localPath;
    public bool downloaded;
    /// <summary>
    /// Downloading while a request runs, Downloaded after Start finds the file or a request
    /// succeeds, NotDownload after a failed request.
    /// </summary>
    public FileState fileState;
    /// <summary>
    /// Child 1 is the download overlay: its child 0 is the download button and its child 1 the
    /// loading indicator, whose child 0 holds the progress Image.
    /// </summary>
    public GameObject obj;
    public GameObject popup;
    public GameObject videoController;
    public GameObject videoCamera;
    public string httpUrl = "http://media.example/kiosk";
    public string popupText = "Please connect to internet to download";

    // Start is called before the first frame update
    void Start()
    {
        // File.WriteAllBytes does not create missing directories, so both folders must exist
        // before any download.
        if (!Directory.Exists(Application.persistentDataPath + "/brochures/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/brochures/");
        }

        if (!Directory.Exists(Application.persistentDataPath + "/videos/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/videos/");
        }

        if (File.Exists(Application.persistentDataPath + "/brochures/" + localPath))
        {
            fileState = FileState.Downloaded;
            obj.transform.GetChild(1).gameObject.SetActive(false);
        }

        // The same name is checked in both folders, and a hit in either one marks the file
        // downloaded and hides the overlay.
        if (File.Exists(Application.persistentDataPath + "/videos/" + localPath))
        {
            fileState = FileState.Downloaded;
            obj.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only NotReachable counts as offline, and any carrier or local network counts as online
    /// without contacting the server.
    /// </summary>
    public static bool InternetStatus()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //failed
            return false;
        }
        else if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //pass
            return true;
        }
        return false;
    }

    public void DownloadPDF(GameObject _obj)
    {
        if (InternetStatus())
        {
            obj = _obj;
            string path = Application.persistentDataPath + "/brochures/" + localPath;
            StartCoroutine(DownloadFile(httpUrl + "/brochures/" + localPath, path));
        }
        else
        {
            popup.GetComponentInChildren<Text>().text = popupText;
            // Turning the popup off before turning it on gives its components OnDisable and
            // OnEnable again, even when it is already showing.
            popup.SetActive(false);
            popup.SetActive(true);
        }

    }

    public void DownloadVideo(GameObject _obj)
    {
        if (InternetStatus())
        {
            obj = _obj;
            string path = Application.persistentDataPath + "/videos/" + localPath;
            Debug.Log(httpUrl + "/videos/" + localPath);
            StartCoroutine(DownloadFile(httpUrl + "/videos/" + localPath, path));
        }
        else
        {
            popup.GetComponentInChildren<Text>().text = popupText;
            popup.SetActive(false);
            popup.SetActive(true);
        }
    }

    IEnumerator DownloadFile(string _url, string _path)
    {
        Debug.Log(_url);
        fileState = FileState.Downloading;

        // Swaps the download button for the loading indicator for the duration of the request.
        obj.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        GameObject loading = obj.transform.GetChild(1).GetChild(1).gameObject;
        loading.SetActive(true);

        UnityWebRequest www = UnityWebRequest.Get(_url);

        www.Send();

        // Polls once per frame and copies downloadProgress, which runs from 0 to 1, into the fill
        // amount.
        while (!www.isDone)
        {
            loading.transform.GetChild(0).GetComponent<Image>().fillAmount = www.downloadProgress;
            yield return new WaitForEndOfFrame();
        }

        if (!www.isNetworkError && !www.isHttpError)
        {
            // The whole response body is held in memory and written in one call.
            File.WriteAllBytes(_path, www.downloadHandler.data);
            fileState = FileState.Downloaded;
            obj.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            // On failure the download button is shown again, so the user can retry.
            fileState = FileState.NotDownload;
            loading.SetActive(false);
            obj.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
        }
        www.Dispose();
    }

    public void OpenPDF()
    {
        string path = Application.persistentDataPath + "/brochures/" + localPath;
        // OpenURL is given a plain file path, and the platform chooses what opens it.
        Application.OpenURL(path);
    }

    public void PlayVideo()
    {
        string path = Application.persistentDataPath + "/videos/" + localPath;

        VideoPlayer videoPlayer = videoCamera.GetComponent<VideoPlayer>();
        videoPlayer.url = path;
        // Removing the handler before adding it means repeated calls leave only one EndReached
        // subscription.
        videoPlayer.loopPointReached -= EndReached;
        videoPlayer.loopPointReached += EndReached;

        videoCamera.SetActive(true);
        videoController.SetActive(true);
        videoPlayer.Play();
    }

    void EndReached(UnityEngine.Video.VideoPlayer vp)
    {
        videoCamera.SetActive(false);
        videoController.SetActive(false);
    }
}
