/*
 * When enabled, sends the corner points stored for the active simulation type to onNewCorners
 * listeners, reading them from the interior, exterior or showroom simulation of the active
 * project.
 */
using UnityEngine;

public class PMCornerProxy : MonoBehaviour
{
    public Zalriria.StandardEvents.Vector3ArrayEvent onNewCorners;

    void OnEnable()
    {
        Debug.Log("Loading existing corners: " + ProjectManager.activeSimulationType);
        // A simulation type other than these three matches no case, so no event is raised and
        // listeners keep their previous corners.
        switch (ProjectManager.activeSimulationType)
        {
            case ProjectManager.SimulationType.Interior:
                onNewCorners.Invoke(ProjectManager.activeProject.internalSimulation.corners);
                break;
            case ProjectManager.SimulationType.Exterior:
                Debug.Log(ProjectManager.activeProject);
                Debug.Log(ProjectManager.activeProject.externalSimulation);
                Debug.Log(ProjectManager.activeProject.externalSimulation.corners);
                onNewCorners.Invoke(ProjectManager.activeProject.externalSimulation.corners);
                break;
            case ProjectManager.SimulationType.Showroom:
                onNewCorners.Invoke(ProjectManager.activeProject.showroomSimulation.corners);
                break;
        }
    }
}
