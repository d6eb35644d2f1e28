using UnityEngine;
using VoxelBusters.NativePlugins;
using Zalriria.StandardEvents;

public class DeviceCameraInterface : MonoBehaviour
{
    public Texture2D editorTestImage;
    public Texture2DEvent onNewImage;
    public BoolEvent onControlTransfer;
    void Start()
    {
#if UNITY_EDITOR
        if (editorTestImage != null)
        {
            onNewImage.Invoke(editorTestImage);
        }
#endif
    }

    private void Update()
    {
    }

    public void TakeImageWithCamera()
    {
        onControlTransfer.Invoke(true);
        Invoke("ShowDeviceCamera", 0.5f);
    }

    void ShowDeviceCamera()
    {
        NPBinding.MediaLibrary.SetAllowsImageEditing(false);
        NPBinding.MediaLibrary.PickImage(eImageSource.CAMERA, 1f, TakeImageFinished);
    }

    private void TakeImageFinished(ePickImageFinishReason _reason, Texture2D _image)
    {
        switch (_reason)
        {
            case ePickImageFinishReason.SELECTED:
                onNewImage.Invoke(_image);
                break;
            case ePickImageFinishReason.CANCELLED:
                onControlTransfer.Invoke(false);
                break;
            case ePickImageFinishReason.FAILED:
                onControlTransfer.Invoke(false);
                break;
        }

        Debug.Log("Request to pick image from gallery finished. Reason for finish is " + _reason + ".");
    }
}
