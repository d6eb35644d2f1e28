/*
 * Sets the image colour from strings parsed with float.Parse. Greyscale multiplies the whole white
 * colour, alpha included, on a 0–1 or 0–255 scale. SetAlpha changes alpha alone, out of 255.
 */
using Zalriria.StandardEvents;
using UnityEngine;
using UnityEngine.UI;

public class uiImageColorHandler : MonoBehaviour {

    public Image image;

    public void SetGreyScale(string value)
    {
        image.color = Color.white * float.Parse(value);
    }

	public void SetGreyScaleBase255(string value)
	{
		image.color = Color.white * float.Parse(value)/255f;
	}

    public void SetAlpha(string value)
    {
        Color col = image.color;
        col.a = float.Parse(value)/255;
        image.color = col;
    }
}
