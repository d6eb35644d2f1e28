/*
 * Rotates the target each frame by the displacement that ToolBase supplies, unless button mode is
 * on. In button mode, Horizontal and Vertical apply fixed steps instead.
 */
using UnityEngine;
using TouchScript.Gestures.TransformGestures;

public class RotationTool : ToolBase
{
    public bool useButtons;

    void Update()
    {
        base.Update();

        if(target != null && !useButtons)
        {
            // Horizontal drag spins around world forward; vertical drag tilts around the target's
            // own right axis.
            target.Rotate(Vector3.forward, displacement.x, Space.World);
            target.Rotate(Vector3.right, displacement.y, Space.Self);
        }
    }

    public void Horizontal(float dir)
    {
        target.Rotate(Vector3.forward, dir, Space.World);
    }
    public void Vertical(float dir)
    {
        target.Rotate(Vector3.right, dir, Space.Self);
    }
}
