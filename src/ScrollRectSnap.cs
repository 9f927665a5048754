/*
 * Snaps a ScrollRect to one of screens evenly spaced normalized positions; for example, screens =
 * 4 gives 0, 1/3, 2/3 and 1. OnDrag records the nearest point when a drag starts. DragEnd picks
 * the target, which is either the nearest point or one step onward for a fast enough fling, and
 * Update eases the position toward it each frame. Left, Right and SetSlideNumber move by index in
 * the same way. Each move updates currentSlide and calls ChangeText, which shows the matching
 * caption and hides the arrow at either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour
{
    /// <summary>
    /// Number of slides; a value of 0 or less falls back to a single point at 0.
    /// </summary>
    public int screens = 1;
    public bool snapInH = true;
    public bool snapInV = true;

    private float[] points;
    public float snapSpeed; //how fast it snaps
    public float inertiaCutoffMagnitude;
    private float stepSize; //how big is each step

    private ScrollRect scroll;

    private bool LerpH;
    private float targetH;
    private bool LerpV;
    private float targetV;

    /// <summary>
    /// True while no drag is under way. OnDrag clears it, and DragEnd, Left, Right and
    /// SetSlideNumber set it again.
    /// </summary>
    private bool dragInit = true;
    private int dragStartNearest;

    public Button[] arrows;
    public Text[] texts;

    public int currentSlide;

    private void Start()
    {
        InitScroll();
    }

    private void OnEnable()
    {
        Debug.Log("OnEnable");

        SetSlideNumber(0);
    }

    private void InitScroll()
    {
        scroll = gameObject.GetComponent<ScrollRect>();
        scroll.inertia = true;

        if (screens > 0)
        {
            //screens does matter!
            points = new float[screens];

            // With a single screen the step is 0, so the only point is 0 and there is no division
            // by zero.
            stepSize = screens > 1 ? 1f / (screens - 1) : 0f;

            for (int i = 0; i < screens; i++)
            {
                points[i] = i * stepSize;
            }
        }
        else
        {
            points = new float[] { 0 };
        }
    }

    private void Update()
    {
        if (LerpH)
        {
            // Each frame covers the fraction snapSpeed * deltaTime of the remaining gap; with
            // snapSpeed 10 at 60 fps that is about a sixth of the gap. Lerping stops once the
            // values are approximately equal.
            scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition, targetH, snapSpeed * Time.deltaTime);
            if (Mathf.Approximately(scroll.horizontalNormalizedPosition, targetH)) LerpH = false;
        }

        if (LerpV)
        {
            scroll.verticalNormalizedPosition = Mathf.Lerp(scroll.verticalNormalizedPosition, targetV, snapSpeed * Time.deltaTime);
            if (Mathf.Approximately(scroll.verticalNormalizedPosition, targetV)) LerpV = false;
        }
    }

    public void DragEnd()
    {
        int nearestPoint = FindNearest(scroll.horizontalNormalizedPosition, points);

        // Trace with 4 points: the drag starts near point 1 (0.333) and is released at 0.4, which
        // is still nearest to point 1. If the speed is above the cutoff and x is negative, the
        // target becomes point 2, clamped to the range 0 to 3.
        if (nearestPoint == dragStartNearest)
        {
            // still the same point, we changed our mind...
            if (scroll.velocity.sqrMagnitude > inertiaCutoffMagnitude * inertiaCutoffMagnitude)
            {
                if (scroll.velocity.x < 0)
                {
                    //moving left
                    nearestPoint = dragStartNearest + 1;
                }
                else if (scroll.velocity.x > 0)
                {
                    //moving right
                    nearestPoint = dragStartNearest - 1;
                }
                // clamp the index to the range of points
                nearestPoint = Mathf.Clamp(nearestPoint, 0, points.Length - 1);
            }
        }

        // No snap starts when the position is at or past 0 or 1, but currentSlide and the caption
        // are still updated below.
        if (scroll.horizontal && snapInH && scroll.horizontalNormalizedPosition > 0f && scroll.horizontalNormalizedPosition < 1f)
        {
            targetH = points[nearestPoint];
            LerpH = true;
        }
        if (scroll.vertical && snapInV && scroll.verticalNormalizedPosition > 0f && scroll.verticalNormalizedPosition < 1f)
        {
            targetH = points[nearestPoint];
            LerpH = true;
        }

        // Resetting the flag lets the next OnDrag record a fresh start point.
        dragInit = true;

        currentSlide = nearestPoint;
        ChangeText(nearestPoint);
    }

    public void OnDrag()
    {
        if (dragInit)
        {
            // Only the first OnDrag call of a drag records the start point, and later calls only
            // cancel any snap in progress.
            dragStartNearest = FindNearest(scroll.horizontalNormalizedPosition, points);
            dragInit = false;
        }
        LerpH = false;
        LerpV = false;
    }

    public void OnClick(GameObject popup)
    {
        if (dragInit)
        {
            popup.transform.GetChild(0).gameObject.SetActive(true);
            // Child 0 is shown for every slide, so the slide's own child is offset by one.
            popup.transform.GetChild(currentSlide + 1).gameObject.SetActive(true);
        }
    }

    private int FindNearest(float f, float[] array)
    {
        // The comparison is strict, so a tie keeps the lower index.
        float distance = Mathf.Infinity;
        int output = 0;

        for (int index = 0; index < array.Length; index++)
        {
            if (Mathf.Abs(array[index] - f) < distance)
            {
                distance = Mathf.Abs(array[index] - f);
                output = index;
            }
        }

        return output;
    }

    void ChangeText(int _target)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
        }

        // texts needs one entry per screen.
        texts[_target].gameObject.SetActive(true);

        // Arrow 0 goes back and arrow 1 goes forward. On the first slide the forward arrow shows
        // only if there is more than one screen, and screens == 1 always takes this branch.
        if (_target == 0)
        {
            arrows[0].GetComponent<Image>().enabled = false;
            arrows[0].interactable = false;
            arrows[1].GetComponent<Image>().enabled = screens > 1;
            arrows[1].interactable = screens > 1;
        }
        else if (_target == screens - 1)
        {
            arrows[1].GetComponent<Image>().enabled = false;
            arrows[1].interactable = false;
            arrows[0].GetComponent<Image>().enabled = true;
            arrows[0].interactable = true;
        }
        else
        {
            arrows[0].GetComponent<Image>().enabled = true;
            arrows[1].GetComponent<Image>().enabled = true;
            arrows[0].interactable = true;
            arrows[1].interactable = true;
        }
    }

    public void Left()
    {
        if (dragInit)
        {
            dragStartNearest = FindNearest(scroll.horizontalNormalizedPosition, points);
            dragInit = false;
        }
        LerpH = false;
        LerpV = false;

        // The step counts from the point nearest the current scroll position, not from
        // currentSlide, so a partly scrolled view moves one step from where it stands.
        var target = dragStartNearest - 1;

        target = Mathf.Clamp(target, 0, points.Length - 1);
        currentSlide = target;

        targetH = points[target];
        LerpH = true;

        dragInit = true;

        ChangeText(target);
    }

    public void Right()
    {
        if (dragInit)
        {
            dragStartNearest = FindNearest(scroll.horizontalNormalizedPosition, points);
            dragInit = false;
        }
        LerpH = false;
        LerpV = false;

        var target = dragStartNearest + 1;

        target = Mathf.Clamp(target, 0, points.Length - 1);
        currentSlide = target;

        targetH = points[target];
        LerpH = true;

        dragInit = true;

        ChangeText(target);
    }

    /// <summary>
    /// Calling InitScroll here rebuilds the points and sets scroll, which OnEnable needs because
    /// OnEnable runs before Start; each re-enable goes back to slide 0.
    /// </summary>
    public void SetSlideNumber(int slideNumber)
    {
        InitScroll();

        dragInit = false;
        LerpH = false;
        LerpV = false;

        var target = slideNumber;

        target = Mathf.Clamp(target, 0, points.Length - 1);
        currentSlide = target;

        targetH = points[target];
        LerpH = true;

        dragInit = true;

        ChangeText(target);
    }
}
