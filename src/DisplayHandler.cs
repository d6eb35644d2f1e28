using UnityEngine;

public class DisplayHandler : MonoBehaviour
{
    public void ToggleDisplay()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
