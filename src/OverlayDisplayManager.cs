/*
 * Turns a chosen product height and border values into overlap figures, publishes them as text
 * through string events, and moves the ends of a Bezier curve on the first child along saved
 * window corners in proportion to the overlap. SetHeight, SetBorder and SetLowerBorder store
 * inputs, and Compute reads them with the current size entry. SaveCorners or SetCorners must
 * supply the corners and Bezier before the curve can move. Surface color is held in static fields,
 * so every instance shares the last requested color.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalriria.StandardEvents;


public class OverlayDisplayManager : MonoBehaviour
{
    [System.Serializable]
    public class Size
    {
        public int height;
        public int torroria;
        public int other;
    }

    public bool handleOverlayData = true;

    /// <summary>
    /// Read by SetHeight in index order; each entry pairs a height threshold with the torroria and
    /// other sizes that Compute reports.
    /// </summary>
    public Size[] sizes;
    public Size currentProductSize;

    public int totalHeight;
    public float baseBorder;
    public float topBorder;
    public float overlapPercentage;

    public Vector2 percentages;

    public cakeslice.Outline meshOutline;
    public MeshRenderer meshSurface;

    public StringEvent onNewSize;
    public StringEvent onNewSizeDelta;
    public StringEvent onNewOverlap;
    public StringEvent onNewOverlapPercentage;
    public BoolEvent onNoOverlap;

    /// <summary>
    /// Static, so the last id and color requested on any instance apply to all instances.
    /// </summary>
    public static string colorID;
    static Color lastColor;

    public bool showMainProduct;

    public Text overflowDisplay;

    public Vector3[] corners = new Vector3[4];

    //redirect to circumvent weird multiple values
    public void SetHeight(string value)
    {
        int heightValue;
        if (int.TryParse(value, out heightValue))
        {
            // Walks sizes until an entry's height is not below the value and keeps the last entry
            // passed: for heights 500, 1000 and 1500 and a value of 1200, the 1000 entry is
            // chosen. A value at or below the first height changes nothing. A value above every
            // height logs an error but still keeps the last entry and the height.
            for(int i = 0; i < sizes.Length; ++i)
            {
                if (heightValue > sizes[i].height)
                {
                    currentProductSize = sizes[i];
                    totalHeight = heightValue;
                }
                else
                {
                    break;
                }

                if(i == sizes.Length - 1)
                {
                    Debug.LogError("Size is out of bounds");
                    return;
                }
            }
        }
    }

    public void SetBorder(string value)
    {
        float border;
        if (float.TryParse(value, out border))
        {
            topBorder = border;
        }
    }

    public void SetLowerBorder(string value)
    {
        float border;
        if (float.TryParse(value, out border))
        {
            baseBorder = border;
        }
    }

    public void ShowMainProduct(bool state)
    {
        showMainProduct = state;
        // The main product is shown in the advantages color and anything else in the disadvantages
        // color, then the figures are recomputed for the matching size.
        if (showMainProduct)
        {
            SetSurfaceColor("advantages");
        }
        else
        {
            SetSurfaceColor("disadvantages");
        }
        Compute();
    }

    public void ShowOutline(bool state)
    {
        // Reapplies the shared last color first, so that part still runs when no outline can be
        // found.
        ReapplyLastColorRequest();

        if (meshOutline == null)
        {
            // The outline is looked up on the first child's first child and cached; without that
            // grandchild the method returns and the enabled state stays as it was.
            if (transform.childCount > 0)
            {
                Transform child = transform.GetChild(0);
                if (child.childCount > 0)
                {
                    meshOutline = child.GetChild(0).GetComponent<cakeslice.Outline>();
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

        meshOutline.enabled = state;
    }

    public bool useCustomWindowSize;
    public float customWindowSize;

    public void SetSurfaceColor(string id)
    {
        colorID = id;
        lastColor = GetColor(id);

        if (meshSurface == null)
        {
            if (transform.childCount > 0)
            {
                meshSurface = transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
            }
        }

        if (meshSurface != null)
        {
            meshSurface.material.color = lastColor;
        }
    }

    public static Color GetLastColor()
    {
        return lastColor;
    }

    /// <summary>
    /// Unknown ids fall back to the initial color; only create, advantages and disadvantages have
    /// their own.
    /// </summary>
    public static Color GetColor(string id)
    {
        Color newColor = new Color(0.0f, 0.0f, 0.1f, 0.5f);
        switch (id)
        {
            case "create":
                newColor = new Color(0.0f, 0.0f, 1.0f, 0.5f);
                break;
            case "advantages":
                newColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                break;
            case "disadvantages":
                newColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                break;
        }

        return newColor;
    }

    public void ReapplyLastColorRequest()
    {
        if (meshSurface == null)
        {
            if (transform.childCount > 0)
            {
                meshSurface = transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
            }
        }
        
        if(meshSurface != null)
        {
            meshSurface.material.color = lastColor;
        }
    }

    public void Compute()
    {
        Compute(showMainProduct);
    }

    public void Compute(bool showMain)
    {
        if (handleOverlayData)
        {
            // showMain picks the torroria size and otherwise the other size; the delta event
            // reports their absolute difference either way.
            float size = showMain ? currentProductSize.torroria : currentProductSize.other;
            onNewSize.Invoke(size + " mm");
            onNewSizeDelta.Invoke(Mathf.Abs(currentProductSize.other - currentProductSize.torroria) + " mm");
            float overlap = size - topBorder;
            onNewOverlap.Invoke(overlap + " mm");
            // Overlap is the size minus topBorder, and the flag is true when the size does not
            // reach past the top border.
            onNoOverlap.Invoke(overlap <= 0.0f);
            float height = 0;
            // The window height is either the custom value or totalHeight minus both borders.
            if (useCustomWindowSize)
            {
                height = customWindowSize;
            }
            else
            {
                height = totalHeight - (baseBorder) - topBorder;
            }
            overlapPercentage = (overlap) / height;
            // Rounds the ratio to tenths of a percent. With size 800, topBorder 100, totalHeight
            // 1500 and baseBorder 200, the overlap is 700 and the height 1200. That gives a ratio
            // of 0.5833, or 583 tenths, shown as 58.3%.
            float roundedPercentage = Mathf.RoundToInt(overlapPercentage * 1000.0f) * 0.1f;
            onNewOverlapPercentage.Invoke(roundedPercentage + "%");
            if (overflowDisplay != null)
            {
                overflowDisplay.text = (Mathf.RoundToInt(overlap).ToString() + "/" + Mathf.RoundToInt(height) + " => " + roundedPercentage + "%");
            }

            onNewSizeDelta.Invoke(Mathf.Abs(currentProductSize.other - currentProductSize.torroria) + " mm");

            // Curve point 0 slides from corner 1 toward corner 0, and point 3 from corner 2 toward
            // corner 3, by the overlap ratio. Vector3.Lerp clamps the ratio to 0..1, so a negative
            // or over-full overlap pins the points to one end.
            if (bezier != null && bezier.curvePoints != null)
            {
                Debug.Log(corners[1] + ", " + corners[0] + ", " + overlapPercentage);
                bezier.curvePoints[0].point.transform.position = Vector3.Lerp(corners[1], corners[0], overlapPercentage);
                bezier.curvePoints[3].point.transform.position = Vector3.Lerp(corners[2], corners[3], overlapPercentage);
            }
        }
        
        // The static curve update runs even when handleOverlayData is off.
        Bezier.DoUpdate(false);
    }

    [System.Serializable]
    public class Vector3ArrayEvent : UnityEngine.Events.UnityEvent<Vector3[]>
    {
    }

    public Vector3ArrayEvent onCornerSave;

    /// <summary>
    /// Expects a Bezier with at least four curve points on the first child, and an outline and
    /// renderer on that child's first child, and caches them for the other methods.
    /// </summary>
    public void SaveCorners()
    {
        corners = new Vector3[4];
        Transform baseT = transform.GetChild(0);
        bezier = baseT.GetComponent<Bezier>();
        corners[0] = bezier.curvePoints[0].point.transform.position;
        corners[1] = bezier.curvePoints[1].point.transform.position;
        corners[2] = bezier.curvePoints[2].point.transform.position;
        corners[3] = bezier.curvePoints[3].point.transform.position;

        meshOutline = baseT.GetChild(0).GetComponent<cakeslice.Outline>();
        meshSurface = baseT.GetChild(0).GetComponent<MeshRenderer>();

        onCornerSave.Invoke(corners);
    }


    public void RestoreCorners()
    {
        SetCorners(corners);
    }

    public Bezier bezier;

    /// <summary>
    /// Ignores null input or input without exactly four elements. While the Bezier child or its
    /// four curve points are not yet available, it schedules RestoreCorners after half a second,
    /// which reapplies the stored corners.
    /// </summary>
    public void SetCorners(Vector3[] newCorners)
    {
        if(newCorners == null)
        {
            return;
        }

        if (newCorners.Length != 4)
        {
            return;
        }

        // Equal first and second corners reject the new set before it is stored, so the retry
        // reuses the previously stored corners.
        if(newCorners[0] == newCorners[1])
        {
            Invoke("RestoreCorners", 0.5f);
            return;
        }

        // Stored before the Bezier checks, so later retries apply this set.
        corners = newCorners;
        //check if loaded
        Debug.Log("corners ok");
        if (bezier == null)
        {
            //attempt to fix
            Transform child = null;
            if (transform.childCount == 0)
            {
                Invoke("RestoreCorners", 0.5f);
                return;
            }
            child = transform.GetChild(0);
            bezier = child.GetComponent<Bezier>();
            if(bezier == null)
            {
                //try later
                Invoke("RestoreCorners", 0.5f);
                return;
            }
        }
        Debug.Log("bezier ok");
        if (bezier.curvePoints == null)
        {
            //try later
            Invoke("RestoreCorners", 0.5f);
            return;
        }
        Debug.Log("curvePoints not null");
        if (bezier.curvePoints.Count != 4)
        {
            Debug.Log("bezier.curvePoints " + bezier.curvePoints.Count);
            Invoke("RestoreCorners", 0.5f);
            return;
        }
        Debug.Log("curvePoints ok");

        bezier.curvePoints[0].point.transform.position = corners[0];
        bezier.curvePoints[1].point.transform.position = corners[1];
        bezier.curvePoints[2].point.transform.position = corners[2];
        bezier.curvePoints[3].point.transform.position = corners[3];

        if (meshOutline != null)
        {
            meshOutline.color = 2;
        }

        Bezier.DoUpdate(false);
    }
}
