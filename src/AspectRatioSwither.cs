using UnityEngine;
using UnityEngine.UI;

public class AspectRatioSwither : MonoBehaviour
{
    [SerializeField]
    private GameObject iPad;
    [SerializeField]
    private GameObject iPhone;
    public static float aspectRation;

    private void Awake()
    {
        aspectRation = (float)Screen.width / (float)Screen.height;

        if (aspectRation < 1.5)
        {
            iPhone.SetActive(false);
            iPad.SetActive(true);
        }
        else
        {
            iPhone.SetActive(true);
            iPad.SetActive(false);
        }
    }
}
