using UnityEngine;

public class MoveTool : ToolBase {

	// Update is called once per frame
	void Update () {
		base.Update();
		
		if(target != null)
		{
			// displacement is applied along the main camera's axes, not world axes.
			target.Translate(displacement, Camera.main.transform);
		}
	}
}
