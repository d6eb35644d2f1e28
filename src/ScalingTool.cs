/*
 * Grows or shrinks the target uniformly on all axes each frame by the vertical scroll value from
 * ToolBase.
 */
using UnityEngine;

public class ScalingTool : ToolBase
{

    void Start()
    {
        
    }

    void Update()
    {
        base.Update();

        if (target != null)
        {
            target.localScale += Vector3.one * scrollValue.y;
        }
    }
}
