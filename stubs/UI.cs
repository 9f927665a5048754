// Stand-in for Unity's UI, event system and scene manager (not Unity's code): plain components that keep their values.

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable { }
    public class InputField : Selectable { public string text = ""; }
    public class Slider : Selectable { public float value; }
    public class CanvasScaler : Behaviour { public float matchWidthOrHeight; public Vector2 referenceResolution; }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool inertia, horizontal = true, vertical = true;
        public Vector2 velocity;
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void OnEnable() => current = this;
    }
}

namespace UnityEngine.SceneManagement
{
    // A scene loads at the start of the next frame: the host builds its objects.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Player.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return Player.loading = new AsyncOperation();
        }
    }
}
