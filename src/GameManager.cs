/*
 * Keeps a single instance alive across scene loads: the first copy survives through
 * DontDestroyOnLoad, later copies destroy themselves, and the frame rate is capped at 60.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public static GameManager instance;
    public static bool dragInit = true;
    public int currentLayout;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
               instance = this;

        }
        else if (instance != this)
        {
               Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        Application.targetFrameRate = 60;
		
	}
	
	
}
