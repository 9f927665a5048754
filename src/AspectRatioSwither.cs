/*
 * At wake-up, stores the screen's width-to-height ratio in a static field and activates the iPad
 * object for ratios under 1.5, otherwise the iPhone one.
 */
using UnityEngine;
using UnityEngine.UI;

public class AspectRatioSwither : MonoBehaviour
{
    [SerializeField]
    private GameObject iPad;
    [SerializeField]
    private GameObject iPhone;
    public static float aspectRatio;

    private void Awake()
    {
        aspectRatio = (float)Screen.width / Screen.height;

        if (aspectRatio < 1.5)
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
