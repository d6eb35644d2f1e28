/*
 * Central entry point for product sizing. Its setters convert millimeter inputs to meters and copy
 * them into ProductSimulationBase, so both product simulations read the same values.
 * UpdatePositioningEstimation resizes a placeholder box, sends the box's four corners to the pose
 * estimation proxy, then refreshes both simulations. The show and store state calls are forwarded
 * to both simulations.
 */
using UnityEngine;
using Zalriria.DynamicParameters;
using Zalriria.Tools;
using Zalriria.Enums;

public class SimulationHandler : MonoBehaviour
{
    /// <summary>
    /// Kept equal to ProductSimulationBase by the setters below, which write both.
    /// </summary>
    public static float height = 2f; // meters
    public static float width = 1.4f;
    public static float depth = 0.001f;

    [System.Serializable]
    public class ProductDescription
    {
        public string id;
        public GameObject[] caissons;
        public GameObject coulisseG;
        public GameObject coulisseD;
        public float coulisseOffset;
        public GameObject coulisseG2;
        public GameObject coulisseD2;
        public float coulisse2Offset;
        public GameObject[] stores;
        public float storeOffset;
        public GameObject storeFin;
        public Material[] storeMaterials;
        public GameObject lames;
        public GameObject lameFin;
    }

    public SimuVoletRoulant simuVR;
    public SimuVoletBSO simuVBSO;
    public Transform placeholder;
    public GameObject simulationMaster;
    public PoseEstimationProxy pep;
    
    void Start()
    {
        // Falls back to a proxy on the same object when none is assigned.
        if(pep == null)
            pep = GetComponent<PoseEstimationProxy>();
    }

    public void SetHeight(float value)
    {
        height = value * 0.001f;
        // Copying into the base class is how a new size reaches SimuVoletBSO, which reads the
        // inherited statics.
        ProductSimulationBase.height = height;
    }
    public void SetWidth(float value)
    {
        width = value * 0.001f;
        ProductSimulationBase.width = width;
    }
    public void SetDepth(float value)
    {
        depth = value * 0.001f;
        ProductSimulationBase.depth = depth;
    }

    public void UpdatePositioningEstimation()
    {
        // The box is scaled width × depth × height and shifted by half its size, so one corner
        // rests at the local origin.
        placeholder.localScale = new Vector3(width, depth, height);
        placeholder.localPosition = placeholder.localScale * 0.5f;

        // Corners on the plane y = 0 in the order (0, h), (0, 0), (w, 0), (w, h) for x and z; with
        // 1.4 × 2 this gives (0,0,2), (0,0,0), (1.4,0,0) and (1.4,0,2).
        Vector3[] points = new Vector3[4];
        points[0] = new Vector3(0, 0, height);
        points[1] = new Vector3(0, 0, 0);
        points[2] = new Vector3(width, 0, 0);
        points[3] = new Vector3(width, 0, height);
        pep.SetModelPoints(points);
        UpdateProductDisplay();
    }

    public void ShowPlaceHolder(bool doShow)
    {
        placeholder.gameObject.SetActive(doShow);
    }

    public void ShowProductSimulation(bool doShow)
    {
        simulationMaster.SetActive(doShow);
        if (doShow)
        {
            UpdateProductDisplay();
        }
    }

    /// <summary>
    /// Both simulations are rebuilt, even if only one of them is visible.
    /// </summary>
    public void UpdateProductDisplay()
    {
        simuVR.UpdateProductDisplay();
        simuVBSO.UpdateProductDisplay();
    }
    
    public void SetStoreState(bool closed)
    {
        simuVR.SetStoreState(closed);
        simuVBSO.SetStoreState(closed);
    }
}
