/*
 * Button handlers for a popup image: one hides this object and the clicked button's first sibling,
 * the other triggers "Hide" on the clicked button's Animator.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PopupController : MonoBehaviour
{
    public void ClosePopupImage()
    {
        gameObject.SetActive(false);
        EventSystem.current.currentSelectedGameObject.transform.parent.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void HidePopupImage()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<Animator>().SetTrigger("Hide");
    }
}
