/*
 * Flips its own GameObject between active and inactive on each call.
 */
using UnityEngine;

public class VisibilityController : MonoBehaviour {

	public void ToggleVisibility()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
