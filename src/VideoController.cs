/*
 * Pause and close controls for video playback: Start finds the object named "Video Camera",
 * PauseVideo toggles play and pause on its VideoPlayer, and CloseVideo hides that camera and this
 * controller.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoController : MonoBehaviour
{
    private GameObject mCamera;
    private VideoPlayer videoPlayer;

    private void Start()
    {
        mCamera = GameObject.Find("Video Camera");
    }

    public void PauseVideo()
    {
        videoPlayer = mCamera.GetComponent<VideoPlayer>();
        if (videoPlayer.isPlaying)
        {
            videoPlayer.Pause();
        }
        else
        {
            videoPlayer.Play();
        }
    }

    public void CloseVideo()
    {
        mCamera.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
