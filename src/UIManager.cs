/*
 * Drives the configurator screen. Top-level tabs open children of selectPanel and move the main
 * camera to a matching viewpoint, sub-menus switch content panels inside the open tab, and
 * LoadButtons highlights the buttons matching the escalator's current options. Highlighting
 * colours Image and Text components by child index, so these methods depend on the exact order of
 * children in the hierarchy. Slide-in panels are toggled through Animator bools, with a
 * half-second lockout against repeated taps. Back and Home set a static flag before loading the
 * menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public float cameraTimer = 3;
    
    //UI Manager
    public Image[] topButtons;
    /// <summary>
    /// Index of the open tab, used both as a child of selectPanel and as an entry in topButtons.
    /// </summary>
    public int selectedTopButton;
    /// <summary>
    /// Index of the open content panel inside the current tab, and of its menu entry.
    /// </summary>
    public int selectedItem;
    public GameObject selectPanel;
    public GameObject sidePanel;

    //Camera Manager
    public Transform[] cameraPosition;
    public Camera mainCamera;
    public float timer = 0;
    public Vector3 startCameraPos;
    public Vector3 endCameraPos;
    public Quaternion startCameraRot;
    public Quaternion endCameraRot;

    public GameObject popup;
    public bool allowShowHideMenu = true;
    public bool allowShowHideSidePanel = true;
    public EscalatorManager escalatoManager;

    void Start () {
        selectedTopButton = 0;
		selectedItem=0;

		
    }

	
    /// <summary>
    /// Each option group sits at selectPanel/tab/group/0/0. The button whose child index equals the
    /// option's enum value is highlighted, so button order must follow enum order. The skirting
    /// material value drives one group in tab 1 and another in tab 2.
    /// </summary>
    public void LoadButtons()
    {
		Transform buttonsPanel;

        buttonsPanel = selectPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.balustradeMaterial);
        buttonsPanel = selectPanel.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.handrailColor);
        buttonsPanel = selectPanel.transform.GetChild(0).GetChild(2).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.handrailProduct);
        buttonsPanel = selectPanel.transform.GetChild(0).GetChild(3).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.directionIndication);
        buttonsPanel = selectPanel.transform.GetChild(0).GetChild(4).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.stepWidth);

        
        buttonsPanel = selectPanel.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.deckingMaterial);
        buttonsPanel = selectPanel.transform.GetChild(1).GetChild(1).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.skirtingMaterial);
        buttonsPanel = selectPanel.transform.GetChild(1).GetChild(2).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.combs);
        buttonsPanel = selectPanel.transform.GetChild(1).GetChild(3).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.combplete);
        buttonsPanel = selectPanel.transform.GetChild(1).GetChild(4).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.stepColor);
        buttonsPanel = selectPanel.transform.GetChild(1).GetChild(5).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.stepColorEdges);
        buttonsPanel = selectPanel.transform.GetChild(1).GetChild(6).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.stepGapLighting);
        buttonsPanel = selectPanel.transform.GetChild(1).GetChild(7).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.controlBox);

        
        buttonsPanel = selectPanel.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.skirtingMaterial);
        buttonsPanel = selectPanel.transform.GetChild(2).GetChild(1).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.handrailEntry);
        buttonsPanel = selectPanel.transform.GetChild(2).GetChild(2).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.combplateLighting);

        
        buttonsPanel = selectPanel.transform.GetChild(3).GetChild(0).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.claddingPanel);
        buttonsPanel = selectPanel.transform.GetChild(3).GetChild(1).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.claddingMaterial);
        buttonsPanel = selectPanel.transform.GetChild(3).GetChild(2).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.balustradeLighting);
        buttonsPanel = selectPanel.transform.GetChild(3).GetChild(3).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.trussLighting);
        buttonsPanel = selectPanel.transform.GetChild(3).GetChild(4).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.rgbLighting);

        
        buttonsPanel = selectPanel.transform.GetChild(4).GetChild(0).GetChild(0).GetChild(0);
        HighlightButtonByNumber(buttonsPanel, (int)escalatoManager.esc.spotLighting);


    }

      public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Only records the layout index in a static field; no scene is loaded here.
    /// </summary>
    public void SetMenu(int index)
    {
        MenuManager.menuLayout = index;
    }

   

  

    /// <summary>
    /// Sets the static Configurator flag to true before loading the Menu scene; Home sets it to
    /// false.
    /// </summary>
    public void Back() {
        MenuManager.Configurator = true;
        LoadScene("Menu");
        
    }

    public void Home()
    {
        MenuManager.Configurator = false;
        LoadScene("Menu");
    }

    public void ShowPopup(GameObject popup)
    {
        popup.SetActive(true);
    }

    public void ClosePopup(GameObject popup) {
        popup.SetActive(false);
    }

    /// <summary>
    /// The timer counts seconds and is used directly as the lerp factor, so the move takes about
    /// one second. Running to 1.1 guarantees a frame at t ≥ 1, where Lerp clamps to the end pose;
    /// at 60 fps that is about 66 frames.
    /// </summary>
    IEnumerator AnimateCamera() {
        while (timer <= 1.1f) {
            mainCamera.transform.position = Vector3.Lerp(startCameraPos, endCameraPos, timer);
            mainCamera.transform.localRotation = Quaternion.Lerp(startCameraRot, endCameraRot, timer);
            timer += Time.deltaTime;
            yield return null;
        }
    }


    /// <summary>
    /// Captures the camera's current world pose as the start, resets its parent to the origin and
    /// restarts the animation. StopAllCoroutines also halts any other coroutine running on this
    /// component.
    /// </summary>
    public void SelectPanel(int index) {
        startCameraPos = mainCamera.transform.position;
        startCameraRot = mainCamera.transform.localRotation;
        endCameraPos = cameraPosition[index].position;
        endCameraRot = cameraPosition[index].localRotation;
        timer = 0;
        mainCamera.transform.parent.position = Vector3.zero;
        mainCamera.transform.parent.localRotation = Quaternion.identity;
        StopAllCoroutines();
        StartCoroutine(AnimateCamera());

        // The old tab is cleaned up first. SelectMenu(0) runs while selectedTopButton still points
        // at it, resetting that tab to its first item so selectedItem is 0 for the new tab.
        topButtons[selectedTopButton].color = Color.white;
        selectPanel.transform.GetChild(selectedTopButton).gameObject.SetActive(false);
        SelectMenu(0);
        selectedTopButton = index;
        selectPanel.transform.GetChild(selectedTopButton).gameObject.SetActive(true);
        topButtons[selectedTopButton].color = new Color(0.8627451f, 0, 0);
    }

    /// <summary>
    /// The tab's last child holds the menu list under 0/0, and its entries share indices with the
    /// tab's content panels. The old entry is greyed and its panel hidden before the new ones are
    /// shown; an index with no matching child throws.
    /// </summary>
    public void SelectMenu(int index) {
       GameObject selectedPanel = selectPanel.transform.GetChild(selectedTopButton).gameObject;
            selectedPanel.transform.GetChild(selectedPanel.transform.childCount - 1).GetChild(0).GetChild(0).GetChild(selectedItem).
                              GetComponentInChildren<Text>().color = new Color(0.19607843f, 0.19607843f, 0.19607843f);

        selectedPanel.transform.GetChild(selectedItem).gameObject.SetActive(false);
        selectedItem = index;
        selectedPanel.transform.GetChild(selectedItem).gameObject.SetActive(true);

              selectedPanel.transform.GetChild(selectedPanel.transform.childCount - 1).GetChild(0).GetChild(0).GetChild(selectedItem).
                             GetComponentInChildren<Text>().color = new Color(0.8627451f, 0, 0);
        

    }

    /// <summary>
    /// Passes the current FreeView.isFreeView to the animator and then flips it, so panel state and
    /// free-view flag change together. The lock is cleared here and toggled back after 0.5 s by
    /// SwitchMenuButton, which blocks taps during the animation.
    /// </summary>
    public void ShowHideSelectPanel() {
        if (allowShowHideMenu) {
            allowShowHideMenu = false;
            selectPanel.GetComponent<Animator>().SetBool("Select Panel",FreeView.isFreeView);
            FreeView.isFreeView = !FreeView.isFreeView;
            Invoke("SwitchMenuButton", 0.5f);
        }
    }

    public void SwitchSideMenuButton() {
        allowShowHideSidePanel = true;
    }

    /// <summary>
    /// Flips the animator's own Side Panel bool, with the same 0.5 s lockout released by
    /// SwitchSideMenuButton.
    /// </summary>
    public void ShowHideSidePanel()
    {

        if (allowShowHideSidePanel)
        {
            allowShowHideSidePanel = false;
            sidePanel.GetComponent<Animator>().SetBool("Side Panel", !sidePanel.GetComponent<Animator>().GetBool("Side Panel"));
            Invoke("SwitchSideMenuButton", 0.5f);
        }

    }

    public void SwitchMenuButton() {
        allowShowHideMenu = !allowShowHideMenu;
    }

    /// <summary>
    /// Resets every sibling of the object the EventSystem has selected to white with dark grey
    /// text, then marks the selected one red. A selected object must exist, as it does during a
    /// button click.
    /// </summary>
    public void HighlightButton() {

        var count = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.childCount;

        for(int i = 0; i < count; i++)
        {
            UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetChild(i).GetComponent<Image>().color = Color.white;
            UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetChild(i).GetComponentInChildren<Text>().color = new Color(0.2f,0.2f,0.2f);
        }

        UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<Image>().color = Color.red;
        UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().color = Color.red;
	}
	
	/// <summary>
	/// Colours by index in the same way. The number must be below the panel's child count, so an
	/// enum value beyond the buttons present throws.
	/// </summary>
	public void HighlightButtonByNumber(Transform buttonPanel ,int number) {

		var count = buttonPanel.childCount;

		for(int i = 0; i < count; i++)
		{
            buttonPanel.GetChild(i).GetComponent<Image>().color = Color.white;
            buttonPanel.GetChild(i).GetComponentInChildren<Text>().color = new Color(0.2f, 0.2f, 0.2f);
		}

        buttonPanel.GetChild(number).GetComponent<Image>().color = Color.red;
        buttonPanel.GetChild(number).GetComponentInChildren<Text>().color = Color.red;
	}
}
