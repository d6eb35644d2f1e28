/*
 * Drives a showroom comparison overlay. SetHeight picks a size band from a height string,
 * SetBorder stores a border value, and UpdateOverlay turns the chosen band into text events, an
 * overflow bar and colour fades. The two setters only store state, so nothing on screen changes
 * until UpdateOverlay runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalriria.StandardEvents;

public class ShowroomDisplayManager : MonoBehaviour
{
    public Image overflowImage;
    public OverlayDisplayManager.Size[] sizes;
    public OverlayDisplayManager.Size currentProductSize;
    public Image darkenImage;
    public float magnifyFactor;
    public float height;
    public float border;
    public float overflow;
    
    public StringEvent onNewSize;
    public StringEvent onNewOverflow;
    public StringEvent onNewComparative;
    public BoolEvent onNoOverflowFeedback;

    public void SetHeight(string value)
    {
        int heightValue;

        if (int.TryParse(value, out heightValue))
        {
            Debug.Log("value : " + heightValue);
            // The loop relies on sizes being sorted by ascending height: the last band below the
            // input wins. With bands 1000, 1500 and 2000 and an input of 1700, the 1500 band is
            // chosen. An input at or below the first band leaves both the size and the height
            // unchanged.
            for (int i = 0; i < sizes.Length; i++)
            {
                if (i == sizes.Length)
                {
                    Debug.LogError("Size is out of bounds");
                    break;
                }

                if (heightValue > sizes[i].height)
                {
                    currentProductSize = sizes[i];
                    height = heightValue;
                }
                else
                {
                    break;
                }
            }
        }
    }

    public void SetBorder(string value)
    {
        float valueFloat;

        if (float.TryParse(value, out valueFloat))
        {
            border = valueFloat;
        }
    }

    public void UpdateOverlay(bool showMain)
    {
        float displayedHeight = showMain ? currentProductSize.torroria : currentProductSize.other;
        
        onNewSize.Invoke(displayedHeight.ToString() + " mm");

        // Overflow is the displayed height minus the border; a zero or negative result raises the
        // no-overflow flag.
        overflow = displayedHeight - border;
        onNewOverflow.Invoke(overflow.ToString() + " mm");
        onNoOverflowFeedback.Invoke(overflow <= 0);
        
        // The comparative text is always other minus torroria, whatever the value of showMain.
        onNewComparative.Invoke((currentProductSize.other - currentProductSize.torroria).ToString()+" mm");

        // Only the bar's height changes, set to overflow times magnifyFactor; its width is kept.
        overflowImage.GetComponent<RectTransform>().sizeDelta = new Vector2(overflowImage.GetComponent<RectTransform>().sizeDelta.x, overflow * magnifyFactor);

        overflowImage.CrossFadeColor(showMain ? Color.white * 0.95f : Color.red, 1f, true, true);
        darkenImage.CrossFadeAlpha(showMain ? 0 : 0.2f, 1f, true);
    }
}
