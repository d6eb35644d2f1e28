/*
 * Whenever the object is enabled, shows the sprite registered in PictureManager under id in this
 * object's Image. Button clicks are forwarded to onClick only while a sprite is present. Init
 * caches the Image and RectTransform and hooks up the button only on its first run, because it
 * returns early once the Image is cached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PhotoDisplay : MonoBehaviour
{
    public string id;
    public Sprite pic;

    Image imgFrame;
    RectTransform rectTransform;

    public UnityEvent onClick;

    public bool frameSizeLocked;

    private void OnEnable()
    {
        Init();
        UpdatePhoto();
    }

    void Init()
    {
        if (imgFrame != null)
        {
            return;
        }

        imgFrame = GetComponent<Image>();

        Debug.Log("imgFrame " + imgFrame);
        rectTransform = imgFrame.GetComponent<RectTransform>();

        Debug.Log("rectTransform " + rectTransform);
        RegisterWithButton();
    }

    void UpdatePhoto()
    {
        Init();

        pic = PictureManager.GetPicture(id);

        Debug.Log("UpdatePhoto " + id);
        Debug.Log("Pic " + pic);
        // Without a picture, the frame is cleared and set to opaque white.
        if (pic == null)
        {
            Debug.Log("pic is null");
            imgFrame.sprite = null;
            imgFrame.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        else
        {
            imgFrame.sprite = pic;
            // A locked frame keeps its layout and only swaps the sprite.
            if (frameSizeLocked)
            {
                return;
            }

            Debug.Log("imgFrame " + imgFrame);
            if (rectTransform == null)
            {
                rectTransform = imgFrame.GetComponent<RectTransform>();
            }

            Debug.Log("rectTransform " + rectTransform);
            Debug.Log(rectTransform.anchorMin + " : " + rectTransform.anchorMax);
            Debug.Log(Screen.width + ":" + Screen.height);
            rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            rectTransform.anchoredPosition = Vector3.zero;

            float sR = (Screen.width * 1.0f / Screen.height);
            float r = (pic.rect.width * 1.0f / pic.rect.height);
            Debug.Log("pic a/r: " + r + " vs screen a/r: " + sR + " >> " + new Vector2((rectTransform.sizeDelta.y * r), rectTransform.sizeDelta.y));
            // The frame is centred and given a fixed height of 1920, with the width taken from the
            // picture's aspect ratio; a 4000 by 3000 picture gives 2560 by 1920.
            rectTransform.sizeDelta = new Vector2(1920.0f * r, 1920.0f); //based on picture
            Debug.Log(rectTransform.sizeDelta);
        }
    }

    void RegisterWithButton()
    {
        Button btn = GetComponent<Button>();

        if (btn != null)
        {
            // Removing before adding keeps a single registration if setup runs again.
            btn.onClick.RemoveListener(OnClickMethod);
            btn.onClick.AddListener(OnClickMethod);
        }
    }

    void OnClickMethod()
    {
        if (imgFrame.sprite == null)
        {
            return;
        }
        onClick.Invoke();
    }

}
