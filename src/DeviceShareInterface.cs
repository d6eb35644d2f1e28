/*
 * Shares a screen capture through the native share sheet from a coroutine started by
 * ShareScreenShotUsingShareSheet. The coroutine raises onTakingScreenshot, builds the sheet from
 * the configured message and excluded options, calls AttachScreenShot, raises onSharingStart and
 * shows the view. FinishedSharing is the view's callback; it logs the result and raises
 * onSharingDone.
 */
using UnityEngine;
using System.Collections;
using Zalriria.StandardEvents;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Demo;

public class DeviceShareInterface : MonoBehaviour {

	[HeaderAttribute ("Share Sheet Properties")]
	[SerializeField]
	private eShareOptions[] m_excludedOptions	= new eShareOptions[0];
	
	[HeaderAttribute ("Share Properties ")]
	[SerializeField]
	private string m_shareMessage				= "share message";
	public BasicEvent onTakingScreenshot;
	public BasicEvent onSharingStart;
	public BasicEvent onSharingDone;


	// Actions

	public void ShareScreenShotUsingShareSheet ()
	{
		this.StartCoroutine("SharingScreenShotUsingShareSheet");
	}


	// Functional methods

	private IEnumerator SharingScreenShotUsingShareSheet () 
	{
		onTakingScreenshot.Invoke();
		// Unity treats a yielded int as a one-frame wait, so onTakingScreenshot listeners get a
		// frame to act before the sheet is built.
		yield return 5;
		Debug.Log ("SharingScreenShotUsingShareSheet");

		// Initialise shere sheet
	 	var _shareSheet 			= new ShareSheet();
		
		// Set share message
		_shareSheet.Text 			= m_shareMessage;

		// exclude option from displaying on sharesheet
		_shareSheet.ExcludedShareOptions	= m_excludedOptions;
	 
	 	// Scope for screenshot support 
		((VoxelBusters.NativePlugins.Internal.ShareImageUtility)_shareSheet).AttachScreenShot();

		yield return 5;
		onSharingStart.Invoke();
		yield return 5;

		NPBinding.UI.SetPopoverPointAtLastTouchPosition ();

		// show share screen
		NPBinding.Sharing.ShowView (_shareSheet, FinishedSharing);
		
	}

	private void FinishedSharing (eShareResult _result)
	{
		Debug.Log ("Finished sharing");
		Debug.Log ("Share Result = " + _result);

		onSharingDone.Invoke();
	}
}
