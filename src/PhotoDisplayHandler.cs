using UnityEngine;
using UnityEngine.UI;

public class PhotoDisplayHandler : MonoBehaviour
{
    Material viewMat;
    Image image;

    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
        if (image != null)
        {
            image.preserveAspect = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
