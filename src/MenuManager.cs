/*
 * Switches between full-screen menu layouts in UI and keeps a history stack, so Back and the
 * Escape key return to earlier layouts. The static Configurator and menuLayout values choose the
 * first layout in Start, and because they are static they keep their values across scene loads.
 * The class also loads the "Configurator" scene asynchronously behind a loading object. It toggles
 * the side and language panels through an Animator bool, with a shared half-second lock against
 * repeated taps. It recolours sibling buttons, features and bubbles so that only the chosen one is
 * highlighted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// When true, Start opens UI[1] instead of UI[menuLayout].
    /// </summary>
    public static bool Configurator;

    /// <summary>
    /// Index into UI for the first layout, so it must lie within UI's bounds.
    /// </summary>
    public static int menuLayout;

    public GameObject currentMenuLayout;
    public GameObject[] UI;
    public GameObject[] safetyFeatureCategory;

    public GameObject popUp;

    public int buttonCounter;

    public Color customRed;
    public Color customGrey;
    public Color customDarkGrey;
    public GameObject sidePanel;
    public GameObject languagePanel;
    public Sprite circleGray;
    public Sprite circleRed;

    private AsyncOperation async;

    /// <summary>
    /// Both panel toggles clear this flag, and SwitchSideMenuButton sets it again 0.5 s later, so
    /// neither panel can toggle while either one is animating.
    /// </summary>
    public bool allowShowHideSidePanel = true;

    public GameObject loading;

    public void Start()
    {
        if (Configurator)
        {
            ShowLayout(UI[1]);
        }
        else
        {
            ShowLayout(UI[menuLayout]);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    public void ShowLayout(GameObject layout)
    {
        for (int i = 0; i < UI.Length; i++)
        {
            UI[i].SetActive(false);
        }
        layout.SetActive(true);
        // The first call from Start pushes a null current layout. Trace: Start shows A, giving
        // stack [null] with A current. ShowLayout(B) gives stack [null, A] with B current. Back
        // pops A and shows it. Back again pops null and shows UI[0].
        MenuLayout.Push(currentMenuLayout);
        currentMenuLayout = layout;
    }

    public Stack<GameObject> MenuLayout = new Stack<GameObject>();

    public void Back()
    {

        for (int i = 0; i < UI.Length; i++)
        {
            UI[i].SetActive(false);
        }

        // An empty stack also yields null, so pressing Back repeatedly at the root keeps UI[0]
        // showing.
        currentMenuLayout = MenuLayout.Count > 0 ? MenuLayout.Pop() : null;

        if (currentMenuLayout == null)
        {
            Debug.Log("Null");
            UI[0].SetActive(true);
        }
        else
        {
            Debug.Log(currentMenuLayout);
            currentMenuLayout.SetActive(true);
        }
    }

    public void StartLoadConfigurator()
    {
        loading.SetActive(true);
        StartCoroutine(LoadConfigurator());
    }

    public void ShowSafetyFeature(GameObject layout)
    {
        // An aspect ratio below 1.5 hides categories 0 to 4, and any other ratio hides 5 to 9, so
        // the array needs at least ten entries.
        if (AspectRatioSwither.aspectRatio < 1.5f)
        {
            for (int i = 0; i < 5; i++)
            {
                safetyFeatureCategory[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 5; i < 10; i++)
            {
                safetyFeatureCategory[i].SetActive(false);
            }
        }

        layout.SetActive(true);
    }

    public void ChangeButtonColor(Button _button)
    {
        // Every sibling under the button's parent must have a Text somewhere below it.
        for (int i = 0; i < _button.transform.parent.childCount; i++)
        {
            _button.transform.parent.GetChild(i).GetComponentInChildren<Text>().color = Color.black;
        }

        _button.GetComponentInChildren<Text>().color = Color.red;
    }

    IEnumerator LoadConfigurator()
    {
        async = SceneManager.LoadSceneAsync("Configurator");
        // Yielding the AsyncOperation waits for the load to finish, and the loading object stays
        // active until the scene switches.
        yield return async;
    }

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void ShowHideSidePanel()
    {
        if (allowShowHideSidePanel)
        {
            allowShowHideSidePanel = false;
            // Negating the current "Side Panel" bool makes each call toggle the panel between open
            // and closed.
            sidePanel.GetComponent<Animator>().SetBool("Side Panel", !sidePanel.GetComponent<Animator>().GetBool("Side Panel"));
            // Invoke finds the method by its name string, so renaming SwitchSideMenuButton
            // requires changing this string as well.
            Invoke("SwitchSideMenuButton", 0.5f);
        }
    }

    public void ShowHideLanguagePanel()
    {
        if (allowShowHideSidePanel)
        {
            allowShowHideSidePanel = false;
            languagePanel.GetComponent<Animator>().SetBool("Side Panel", !languagePanel.GetComponent<Animator>().GetBool("Side Panel"));
            Invoke("SwitchSideMenuButton", 0.5f);
        }
    }

    public void SwitchSideMenuButton()
    {
        // Only the two panel methods clear the flag before scheduling this call, so the toggle
        // returns it to true.
        allowShowHideSidePanel = !allowShowHideSidePanel;
    }

    public void GoURL()
    {
        Application.OpenURL("http://www.liftmaker.example/en/mobility-solutions/products.html");
    }

    public void OpenPopUpMenu(GameObject popUpMenu)
    {
        popUpMenu.SetActive(true);
    }

    public void ClosePopUpMenu(GameObject popUpMenu)
    {
        popUpMenu.SetActive(false);
    }

    public void SelectPopUp(int _popUpNumber)
    {
        // The pages are the children of popUp's child 0, and _popUpNumber indexes them.
        for (int i = 0; i < popUp.transform.GetChild(0).childCount; i++)
        {
            popUp.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
        }

        popUp.transform.GetChild(0).GetChild(_popUpNumber).gameObject.SetActive(true);
        // Setting content to the chosen page makes the ScrollRect scroll that page.
        popUp.GetComponent<ScrollRect>().content = popUp.transform.GetChild(0).GetChild(_popUpNumber).GetComponent<RectTransform>();
    }

    public void HightlightFeature(GameObject feature)
    {
        // Each sibling needs an Image on its child 0 and a Text somewhere below it.
        for (int i = 0; i < feature.transform.parent.childCount; i++)
        {
            feature.transform.parent.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = Color.white;
            feature.transform.parent.GetChild(i).GetComponentInChildren<Text>().color = customGrey;
        }

        feature.transform.GetChild(0).GetComponent<Image>().color = customRed;
        feature.GetComponentInChildren<Text>().color = customRed;
    }

    public void HightlightBubble(GameObject bubble)
    {
        // Each sibling bubble needs an Image on itself, a Text on child 0 and Images on children 1
        // and 2.
        for (int i = 0; i < bubble.transform.parent.childCount; i++)
        {
            bubble.transform.parent.GetChild(i).GetComponent<Image>().sprite = circleGray;
            bubble.transform.parent.GetChild(i).transform.GetChild(0).GetComponent<Text>().color = customDarkGrey;
            bubble.transform.parent.GetChild(i).transform.GetChild(1).GetComponent<Image>().color = customDarkGrey;
            bubble.transform.parent.GetChild(i).transform.GetChild(2).GetComponent<Image>().color = customDarkGrey;
        }

        bubble.GetComponent<Image>().sprite = circleRed;
        bubble.transform.GetChild(0).GetComponent<Text>().color = customRed;
        bubble.transform.GetChild(1).GetComponent<Image>().color = customRed;
        bubble.transform.GetChild(2).GetComponent<Image>().color = customRed;
    }
}
