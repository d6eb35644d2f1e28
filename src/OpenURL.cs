using UnityEngine;

public class OpenURL : MonoBehaviour {

    public string url;

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    /// <summary>
    /// Callable from UI events. The url is logged, then passed unchanged to Application.OpenURL.
    /// </summary>
    public void UnityOpenURL()
    {
        Debug.Log("OpenURL " + url);
        Application.OpenURL(url);
    }
}
