/*
 * On enable, reads the integer dimensions saved for the active simulation type and pushes each
 * axis to its own string event as text, so bound fields can show stored values. A record whose
 * three axes are all zero is treated as unset and sends nothing. The three branches differ only in
 * which simulation record they read.
 */
using UnityEngine;

public class PMDimensionsProxy : MonoBehaviour
{
    public Zalriria.StandardEvents.StringEvent onDimX;
    public Zalriria.StandardEvents.StringEvent onDimY;
    public Zalriria.StandardEvents.StringEvent onDimZ;

    void OnEnable()
    {
        Debug.Log("GetDimensions OnEnable " + ProjectManager.activeSimulationType);
        switch (ProjectManager.activeSimulationType)
        {
            case ProjectManager.SimulationType.Interior:
                // An all-zero vector returns before any event fires, so the fields keep their
                // current text instead of showing 0. A vector such as (1200, 0, 0) is not zero and
                // is sent as "1200", "0" and "0".
                if (ProjectManager.activeProject.internalSimulation.dimensions == Vector3Int.zero)
                {
                    return;
                }
                // The axes go out in X, Y, Z order through separate events; integer ToString
                // output has no decimal separator to vary by culture.
                onDimX.Invoke(ProjectManager.activeProject.internalSimulation.dimensions.x.ToString());
                onDimY.Invoke(ProjectManager.activeProject.internalSimulation.dimensions.y.ToString());
                onDimZ.Invoke(ProjectManager.activeProject.internalSimulation.dimensions.z.ToString());
                break;
            case ProjectManager.SimulationType.Exterior:
                if (ProjectManager.activeProject.externalSimulation.dimensions == Vector3Int.zero)
                {
                    return;
                }
                onDimX.Invoke(ProjectManager.activeProject.externalSimulation.dimensions.x.ToString());
                onDimY.Invoke(ProjectManager.activeProject.externalSimulation.dimensions.y.ToString());
                onDimZ.Invoke(ProjectManager.activeProject.externalSimulation.dimensions.z.ToString());
                break;
            case ProjectManager.SimulationType.Showroom:
                if (ProjectManager.activeProject.showroomSimulation.dimensions == Vector3Int.zero)
                {
                    return;
                }
                onDimX.Invoke(ProjectManager.activeProject.showroomSimulation.dimensions.x.ToString());
                onDimY.Invoke(ProjectManager.activeProject.showroomSimulation.dimensions.y.ToString());
                onDimZ.Invoke(ProjectManager.activeProject.showroomSimulation.dimensions.z.ToString());
                break;
        }
    }
}
