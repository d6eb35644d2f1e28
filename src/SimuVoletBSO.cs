/*
 * Lays out a slatted product model from the inherited static width and height. It scales the
 * caissons, places both coulisses and lameFin along the height axis, clones the lames template to
 * fill the remaining height, and fits the fil and tige parts. It then destroys surplus clones. The
 * clone list persists between updates, so resizing reuses existing slats. After layout, OnEnable
 * registers one slat and the first caisson with ColorHandler, and SetStoreState switches all
 * clones between two angles.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalriria.DynamicParameters;
using Zalriria.Enums;
using Zalriria.Tools;

public class SimuVoletBSO : ProductSimulationBase, IProductSimulation
{
    [System.Serializable]
    public class Description_VBSO
    {
        public string id;
        public GameObject[] caissons;
        public GameObject coulisseG;
        public GameObject coulisseD;
        public float coulisseOffset;
        public GameObject lames;
        public float lamesOverlap;
        public float lamesSideSpace;
        public GameObject lameFin;
        public GameObject refFilG;
        public GameObject filBackG;
        public GameObject tigeG;
        public GameObject filFrontG;
        public GameObject refFilD;
        public GameObject filBackD;
        public GameObject tigeD;
        public GameObject filFrontD;
    }

    public Description_VBSO assembly;
    public GameObject simulationMaster;
    /// <summary>
    /// Spacing between slats along z: the template height minus lamesOverlap, so neighbouring slats
    /// overlap.
    /// </summary>
    float lameHeight;
    /// <summary>
    /// Fractional slat count; it is rounded up wherever slats are created or indexed.
    /// </summary>
    float nombreLames;
    Transform activeLame;
    float tablierHeight;
    /// <summary>
    /// Clones of the template kept in order across updates; the template itself is never added.
    /// </summary>
    List<Transform> lames = new List<Transform>();

    /// <summary>
    /// The layout is refreshed only when showing, so hiding keeps the last layout.
    /// </summary>
    public void ShowProductSimulation(bool doShow)
    {
        simulationMaster.SetActive(doShow);
        if (doShow)
        {
            UpdateProductDisplay();
        }
    }

    public void UpdateProductDisplay()
    {
        // Created on demand because OnEnable returns early while it is null.
        if (ColorHandler.linkedObjects == null)
        {
            ColorHandler.linkedObjects = new ObjectListParameters();
        }

        // Meme taille partout, pas de minimum
        for (int i = 0; i < assembly.caissons.Length; i++)
        {
            assembly.caissons[i].transform.localScale = new Vector3(width, 1, 1);
        }

        // Each coulisse sits at one edge of the width, inset by its pivot extent, lowered by half
        // the caisson depth plus coulisseOffset, at z equal to height; its z scale is the height
        // left after the caisson.
        assembly.coulisseG.transform.localPosition = new Vector3(SizeTools.GetExtentFromPivot(assembly.coulisseG, Alignment.xLeft), (-SizeTools.GetSize(assembly.caissons[0]).y / 2) + assembly.coulisseOffset, height);
        assembly.coulisseG.transform.localScale = new Vector3(1, 1, (height - SizeTools.GetSize(assembly.caissons[0]).z));

        assembly.coulisseD.transform.localPosition = new Vector3(width - SizeTools.GetExtentFromPivot(assembly.coulisseD, Alignment.xRight), (-SizeTools.GetSize(assembly.caissons[0]).y / 2) + assembly.coulisseOffset, height);
        assembly.coulisseD.transform.localScale = new Vector3(1, 1, (height - SizeTools.GetSize(assembly.caissons[0]).z));

        // Height below the caisson left for the slats and lameFin.
        tablierHeight = height - SizeTools.GetSize(assembly.caissons[0]).z;

        assembly.lameFin.transform.localPosition = new Vector3(SizeTools.GetSize(assembly.coulisseG).x, -SizeTools.GetSize(assembly.caissons[0]).y / 2, height - SizeTools.GetExtentFromPivot(assembly.lameFin, Alignment.zBack));
        // lameFin spans the width between the two coulisses.
        assembly.lameFin.transform.localScale = new Vector3(width - SizeTools.GetSize(assembly.coulisseD).x - SizeTools.GetSize(assembly.coulisseG).x, 1, 1);

        lameHeight = SizeTools.GetSize(assembly.lames).y - assembly.lamesOverlap;
        Debug.Log(string.Format("( {0} - {1} - {2} ) / {3}", height, SizeTools.GetSize(assembly.caissons[0]).z, SizeTools.GetSize(assembly.lameFin).z, lameHeight));
        // Example: height 2, caisson z 0.2, lameFin z 0.05 and step 0.075 give (1.8 − 0.05) /
        // 0.075 ≈ 23.3, so 24 slats are laid out.
        nombreLames = (tablierHeight - SizeTools.GetSize(assembly.lameFin).z) / lameHeight;
        
        // Each clone's scale is overwritten in the loop, so this value matters only for the
        // template.
        assembly.lames.transform.localScale = new Vector3(width - (SizeTools.GetSize(assembly.coulisseD).x + SizeTools.GetSize(assembly.coulisseG).x) / 2, 1, 1);

        // Existing clones are reused before new ones are made; each new clone is reparented beside
        // the template and takes its rotation.
        for (int i = 0; i < Mathf.CeilToInt(nombreLames); i++)
        {
            if (i < lames.Count)
            {
                activeLame = lames[i];
            }
            else
            {
                activeLame = Instantiate(assembly.lames.transform);
                activeLame.name = "lame_" + i;
                activeLame.SetParent(assembly.lames.transform.parent);
                activeLame.localRotation = assembly.lames.transform.localRotation;
                lames.Add(activeLame);
            }
            
            // Slat width is the gap between the coulisses minus lamesSideSpace on each side.
            activeLame.transform.localScale = new Vector3(width - (SizeTools.GetSize(assembly.coulisseD).x + SizeTools.GetSize(assembly.coulisseG).x) - 2 * assembly.lamesSideSpace, 1, 1);
            // Slat i is centred (i + 0.5) steps below height minus lameFin depth, so slat 0 sits
            // half a step in and each later slat one step further.
            activeLame.localPosition = new Vector3(SizeTools.GetSize(assembly.coulisseG).x + assembly.lamesSideSpace, -SizeTools.GetSize(assembly.caissons[0]).y / 2, height - SizeTools.GetSize(assembly.lameFin).z - (i + 0.5f) * lameHeight);
            activeLame.gameObject.SetActive(true);
        }

        // The reference is looked up by child name on the last slat, so at least one slat must
        // exist and carry that child.
        assembly.refFilG = lames[Mathf.CeilToInt(nombreLames) - 1].Find("venitien_lame_accros_L").gameObject;

        Vector3 savedScale = assembly.filBackG.transform.localScale;
        // The back cord is anchored in world space 3 mm below the reference's top extent.
        assembly.filBackG.transform.position = assembly.refFilG.transform.TransformPoint(new Vector3(0, SizeTools.GetExtentFromPivot(assembly.refFilG, Alignment.yTop) - 0.003f, 0));
        // The cord length runs from the anchor to the middle of lameFin.
        assembly.filBackG.transform.localScale = new Vector3(1, 1, tablierHeight - SizeTools.GetSize(assembly.lameFin).z / 2);

        // The two tige rods sit at 15% and 85% of the caisson width at the caisson's z, with the
        // same length as the cord.
        assembly.tigeG.transform.localPosition = new Vector3(SizeTools.GetSize(assembly.caissons[0]).x * 0.15f, -SizeTools.GetSize(assembly.caissons[0]).y / 2, SizeTools.GetSize(assembly.caissons[0]).z);
        assembly.tigeG.transform.localScale = new Vector3(4, 4, tablierHeight - SizeTools.GetSize(assembly.lameFin).z / 2);

        assembly.tigeD.transform.localPosition = new Vector3(SizeTools.GetSize(assembly.caissons[0]).x * 0.85f, -SizeTools.GetSize(assembly.caissons[0]).y / 2, SizeTools.GetSize(assembly.caissons[0]).z);
        assembly.tigeD.transform.localScale = new Vector3(4, 4, tablierHeight - SizeTools.GetSize(assembly.lameFin).z / 2);

        // Clones left over from a taller layout are removed from the end, so the list stays
        // contiguous.
        if (Mathf.CeilToInt(nombreLames) < lames.Count)
        {
            for (int i = lames.Count - 1; i >= Mathf.CeilToInt(nombreLames); i--)
            {
                activeLame = lames[i];
                lames.RemoveAt(i);
                Destroy(activeLame.gameObject);
            }
        }

        // Registers the colour parts again while active, because the slat picked in OnEnable may
        // have been destroyed or replaced.
        if (gameObject.activeSelf)
        {
            OnEnable();
        }
    }

    public void OnEnable()
    {
        if (ColorHandler.linkedObjects == null)
            return;

        // Clearing first keeps registrations from piling up across calls.
        ColorHandler.linkedObjects.Clear();
        // Picks the slat about three quarters down the list: with 24 slats, RoundToInt(23 × 0.75 =
        // 17.25) gives index 17. At least one clone must exist.
        ColorHandler.linkedObjects.Register("venitien", lames[Mathf.RoundToInt((lames.Count - 1) * 3f / 4f)].gameObject);
        ColorHandler.linkedObjects.Register("caissonBSO", assembly.caissons[0]);
        ColorHandler.UpdateRegistered();
    }

    public void SetStoreState(bool closed)
    {
        // The closed and open states differ only in the x angle, 149° versus 100°; only clones are
        // rotated, not the template.
        Quaternion lameRotation = closed ? Quaternion.Euler(149, 0, 180) : Quaternion.Euler(100, 0, 180);

        for (int i = 0; i < lames.Count; i++)
        {
            lames[i].localRotation = lameRotation;
        }
    }
}
