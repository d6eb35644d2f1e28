/*
 * Exposes PictureManager's static picture-ID and cache calls as component instance methods;
 * CurrentIDEvent sends the active ID through onGetID.
 */
using UnityEngine;

public class PictureManagerProxy : MonoBehaviour
{
    [System.Serializable]
    public class StringEvent : UnityEngine.Events.UnityEvent<string> { }
    public StringEvent onGetID;

    public void SetNextPictureID(string nextID)
    {
        PictureManager.SetNextPictureID(nextID);
    }

    public void CurrentIDEvent()
    {
        onGetID.Invoke(PictureManager.GetActivePictureID());
    }

    public void ClearLoadedPictures()
    {
        PictureManager.ClearLoadedPictures();
    }
}
