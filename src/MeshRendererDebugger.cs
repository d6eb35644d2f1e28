/*
 * On a three-finger touch, logs each shared material's name and its detail albedo texture once; it
 * logs again only after the touch count leaves three.
 */
using UnityEngine;

public class MeshRendererDebugger : MonoBehaviour {
	public MeshRenderer mRenderer;
	/// <summary>
	/// Blocks repeat logging until the three-touch gesture ends.
	/// </summary>
	bool isLogged;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount==3 && !isLogged)
        {
			LogData();
        }
        else if (Input.touchCount != 3)
        {
        	isLogged = false;
        }
	}

	void LogData()
	{
		for (int i = 0; i < mRenderer.sharedMaterials.Length; i++) {
			Debug.Log(string.Concat(gameObject.name, " > ", mRenderer.sharedMaterials[i].name, " : ", mRenderer.sharedMaterials[i].GetTexture("_DetailAlbedoMap")));
		}

		isLogged = true;
	}
}
