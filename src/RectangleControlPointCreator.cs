using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RectangleControlPointCreator : MonoBehaviour
{
    //the class that create control points around the UI component, can transform those points into a custom shape if needed

    public ControlPointCreator cpc;
    public RectTransform rectTransform;
    public Rect customRect;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("CreateControlPoints", 1f);
    }

    void CreateControlPoints()
    {
        if(cpc == null)
            cpc = GetComponent<ControlPointCreator>();

        if (cpc == null) return;

        if( rectTransform != null)
        {
            customRect.position = rectTransform.anchoredPosition + new Vector2(Screen.width * 1f / 2f, Screen.height * 1f / 2f);
            customRect.size = rectTransform.sizeDelta;
        }

        if(rectTransform != null)
        {
            cpc.CreateAtScreenPoint(customRect.position);
            cpc.CreateAtScreenPoint(customRect.position + new Vector2(0, customRect.height));
            cpc.CreateAtScreenPoint(customRect.position + customRect.size);
            cpc.CreateAtScreenPoint(customRect.position + new Vector2(customRect.width, 0));
        }

    }
}
