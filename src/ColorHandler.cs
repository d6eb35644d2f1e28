/*
 * Drives a colour picker: Start collects the Image children of "Background" as swatches and
 * applies swatch 0. SetColorID copies the chosen swatch texture into each linked material's
 * "_DetailAlbedoMap" and raises onNewColor with the texture's name. UpdateRegistered fires a
 * static event that calls Setup on every subscribed handler. Setup looks up elementID in the
 * shared linkedObjects registry. If a matching object is active in the hierarchy, Setup moves
 * selectionUI to the screen position of a marker at that object's negative half-size corner;
 * otherwise it hides selectionUI. Handlers subscribe in Start and unsubscribe in OnDestroy.
 */
using System;
using Configuration;
using Zalriria.DynamicParameters;
using Zalriria.StandardEvents;
using Zalriria.Tools;
using UnityEngine;
using UnityEngine.UI;

public class ColorHandler : MonoBehaviour
{
    /// <summary>
    /// Shared by every handler; Setup creates an empty one when none is assigned, so its later
    /// lookups never see null.
    /// </summary>
    public static ObjectListParameters linkedObjects;

    public string elementID;

    public GameObject selectionUI;

    public Material[] linkedMaterials;

    public Image[] menuColors;

    public StringEvent onNewColor;

    private GameObject refObj;

    private Vector3 size;

    private Vector3 refObjPos;

    /// <summary>
    /// Starting with an empty delegate lets UpdateRegistered invoke the event with no subscribers
    /// and no null check.
    /// </summary>
    private static event Action OnRegisterChanged = delegate
    {
    };

    /// <summary>
    /// Runs Setup on every handler that has started and not yet been destroyed, so call it after
    /// the registry changes.
    /// </summary>
    public static void UpdateRegistered()
    {
        OnRegisterChanged();
    }

    private void Start()
    {
        // The -= in OnDestroy finds this entry because delegates compare by target and
        // method.
        OnRegisterChanged += Setup;
        Transform background = base.transform.Find("Background");
        this.menuColors = new Image[background.childCount];
        for (int i = 0; i < this.menuColors.Length; i++)
        {
            this.menuColors[i] = background.GetChild(i).GetComponent<Image>();
        }
        this.SetColorID(0);
    }

    private void OnDestroy()
    {
        OnRegisterChanged -= Setup;
    }

    /// <summary>
    /// Mathf.RoundToInt sends halves to the even integer: 2.5 selects swatch 2 and 3.5 selects
    /// swatch 4.
    /// </summary>
    public void SetColorID(float id)
    {
        this.SetColorID(Mathf.RoundToInt(id));
    }

    /// <summary>
    /// id must be a valid index into menuColors; listeners receive the name of the chosen swatch's
    /// texture.
    /// </summary>
    public void SetColorID(int id)
    {
        for (int i = 0; i < this.linkedMaterials.Length; i++)
        {
            this.linkedMaterials[i].SetTexture("_DetailAlbedoMap", this.menuColors[id].mainTexture);
        }
        this.onNewColor.Invoke(this.menuColors[id].mainTexture.name);
    }

    public void Setup()
    {
        // The handler hides its own GameObject first; only selectionUI is shown again below.
        base.gameObject.SetActive(false);
        Debug.Log("Running setup for " + base.gameObject.name);
        GameObject linkedObject = null;
        if (ColorHandler.linkedObjects == null)
        {
            Debug.Log("linkedObjects is null");
            ColorHandler.linkedObjects = new ObjectListParameters();
        }
        Debug.Log(ColorHandler.linkedObjects.idList.Count);
        if (!ColorHandler.linkedObjects.idList.Contains(this.elementID))
        {
            Debug.Log("linkedObjects does not contain " + this.elementID);
            this.selectionUI.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log(this.elementID + " (" + ColorHandler.linkedObjects.GetByID(this.elementID).Count + ")");
            for (int i = 0; i < ColorHandler.linkedObjects.GetByID(this.elementID).Count; i++)
            {
                Debug.Log(ColorHandler.linkedObjects.GetByID(this.elementID)[i] + " > " + ColorHandler.linkedObjects.GetByID(this.elementID)[i].activeSelf + " >> " + ColorHandler.linkedObjects.GetByID(this.elementID)[i].activeInHierarchy);
                // The panel shows when a linked object is active in the hierarchy; its position
                // comes from the last such one.
                if (ColorHandler.linkedObjects.GetByID(this.elementID)[i].activeInHierarchy)
                {
                    linkedObject = ColorHandler.linkedObjects.GetByID(this.elementID)[i];
                }
            }
            if (linkedObject == null)
            {
                this.selectionUI.gameObject.SetActive(false);
            }
            else
            {
                this.size = SizeTools.GetSize(linkedObject, true);
                // The marker is created once, then re-parented on each Setup call, so repeated
                // calls reuse the same object.
                if (this.refObj == null)
                {
                    this.refObj = new GameObject("colorSphere");
                    this.refObj.transform.localScale = Vector3.one * 0.01f;
                }
                this.refObj.transform.SetParent(linkedObject.transform);
                // Places the marker at minus half the size, divided by the parent's local scale
                // because localPosition is multiplied by it: size (2,4,6) under scale (2,2,2)
                // gives (-0.5,-1,-1.5).
                this.refObj.transform.localPosition = -new Vector3(this.size.x / this.refObj.transform.parent.localScale.x, this.size.y / this.refObj.transform.parent.localScale.y, this.size.z / this.refObj.transform.parent.localScale.z) / 2f;
                this.refObjPos = this.refObj.transform.position;
                Vector2 screenPoint = Camera.main.WorldToScreenPoint(this.refObjPos);
                // Dividing screen pixels by the canvas scale factor gives canvas units: point
                // (800,600) at factor 2 anchors at (400,300).
                this.selectionUI.GetComponent<RectTransform>().anchoredPosition = screenPoint / this.GetCanvas(base.gameObject).scaleFactor;
                this.selectionUI.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Walks up from uiElement itself through its parents and returns the first Canvas found, or
    /// null when the chain ends without one.
    /// </summary>
    public Canvas GetCanvas(GameObject uiElement)
    {
        Transform parentTransform = uiElement.transform;
        Canvas canvas;
        do
        {
            canvas = parentTransform.GetComponent<Canvas>();
            if (canvas == null)
            {
                parentTransform = parentTransform.parent;
            }
        }
        while (canvas == null && parentTransform != null);
        return canvas;
    }
}
