/*
 * On enable, hides every dropdown and shows the one for the current language, using LanguageInt as
 * a 1-based index.
 */
using UnityEngine;

public class SelectDropdown : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _localizedDropdowns;

    private void OnEnable()
    {
        foreach (GameObject dropdown in _localizedDropdowns)
        {
            dropdown.SetActive(false);
        }

        _localizedDropdowns[LocalizeTools.LanguageInt - 1].SetActive(true);
    }
}
