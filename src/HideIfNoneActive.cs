/*
 * Shortly after being enabled, deactivates its own GameObject unless some reference element is
 * active; with autoCheckOnActive it rechecks every half second while any stays active.
 */
using UnityEngine;

public class HideIfNoneActive : MonoBehaviour {

    public GameObject[] referenceElements;
    public bool autoCheckOnActive;

	void OnEnable () 
    {
        Invoke("CheckStatus", 0.1f);
	}

    void CheckStatus()
    {
        for (int i = 0; i < referenceElements.Length; i++)
        {
            if(referenceElements[i].activeSelf)
            {
                if (autoCheckOnActive)
                    Invoke("CheckStatus", 0.5f);
                
                return;
            }
        }

        gameObject.SetActive(false);
    }
	
}
