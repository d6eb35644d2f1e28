using UnityEngine;
using VoxelBusters.NativePlugins;
using Zalriria.StandardEvents;

public class DeviceAlbumInterface : MonoBehaviour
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

    public void PickImageFromAlbum()
    {
        onControlTransfer.Invoke(true);
        Invoke("ShowAlbumPicker", 0.5f);
    }

    void ShowAlbumPicker()
    {
        NPBinding.MediaLibrary.SetAllowsImageEditing(false);
        NPBinding.MediaLibrary.PickImage(eImageSource.ALBUM, 1f, PickImageFinished);
    }

    private void PickImageFinished(ePickImageFinishReason _reason, Texture2D _image)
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
