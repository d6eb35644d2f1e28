/*
 * Registers itself in Awake as the rate-my-app delegate, allows the dialog every time, and sets
 * the message text before showing.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RateMyAppAdvanced : MonoBehaviour, IRateMyAppDelegate
{
    private void Awake()
    {
        NPBinding.Utility.RateMyApp.Delegate = this;
    }

    public bool CanShowRateMyAppDialog()
    {
        return true;
    }

    public void OnBeforeShowingRateMyAppDialog()
    {
        NPSettings.Utility.RateMyApp.Message = "My own localised message";
    }
}
