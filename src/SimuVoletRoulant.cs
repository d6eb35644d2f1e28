/*
 * Fits a modular 3D assembly to the inherited width and height. It scales the caissons across the
 * width, places the two coulisses at either side, and fits the stores and end pieces between them.
 * It then fills the height left below the caisson with copies of the lames template, reusing
 * earlier copies and destroying any surplus. Finally it registers parts with ColorHandler so they
 * can be coloured. The lames list keeps the copies between calls. OnEnable only registers once
 * UpdateProductDisplay has created ColorHandler.linkedObjects, and UpdateProductDisplay calls it
 * again at the end while the object is active.
 */
using System.Collections.Generic;
using Zalriria.Tools;
using UnityEngine;

public class SimuVoletRoulant : ProductSimulationBase, IProductSimulation {

	[System.Serializable]
	public class Description_VR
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

	public Description_VR assembly;

	public GameObject simulationMaster;

	private float lameHeight;
	/// <summary>
	/// Kept fractional; the loop rounds it up, so a partial last piece still gets a copy.
	/// </summary>
	private float nombreLames;
	private Transform activeLame;
	private float tablierHeight;
	/// <summary>
	/// Holds only the instantiated copies, never the assembly.lames template itself.
	/// </summary>
	private List<Transform> lames = new List<Transform>();

	public void ShowProductSimulation(bool doShow){
		simulationMaster.SetActive (doShow);
		if (doShow) {
			UpdateProductDisplay ();
		}
	}

	public void UpdateProductDisplay(){

		// OnEnable returns early while this is null, so it must exist before registration.
		if (ColorHandler.linkedObjects == null) {
			ColorHandler.linkedObjects = new Zalriria.DynamicParameters.ObjectListParameters ();
		}

		for (int i = 0; i < assembly.caissons.Length; i++) {
			assembly.caissons [i].transform.localScale = new Vector3 (width, 1, 1);
		}

		assembly.coulisseG.transform.localPosition = new Vector3 (0, assembly.coulisseOffset, height);
		assembly.coulisseG.transform.localScale = new Vector3 (1, 1, height - assembly.caissons[0].GetSize(true).z);

		assembly.coulisseD.transform.localPosition = new Vector3 (width, assembly.coulisseOffset, height);
		assembly.coulisseD.transform.localScale = new Vector3 (1, 1, height- assembly.caissons[0].GetSize(true).z);
		// Example: height 2.0 with a caisson depth of 0.25 along z leaves 1.75 to fill below the
		// caisson.
		tablierHeight = height- assembly.caissons [0].GetSize (true).z;

		for (int i = 0; i < assembly.stores.Length; i++) {
			// Each store starts just inside the left coulisse and at the bottom of the caisson.
			assembly.stores [i].transform.localPosition = new Vector3(assembly.coulisseG.GetSize(true).x, assembly.storeOffset,  assembly.caissons [0].GetSize (true).z);
			// Spans the gap between the coulisses and stops half an end piece short of the full
			// remaining height.
			assembly.stores [i].transform.localScale = new Vector3 (width - assembly.coulisseD.GetSize(true).x - assembly.coulisseG.GetSize(true).x, 1, tablierHeight - assembly.storeFin.GetSize(true).z/2);
		}

		for (int i = 0; i < assembly.storeMaterials.Length; i++) {
			// The texture tiling follows the first store's scale, so the pattern density stays the
			// same as its size changes; this needs at least one store.
			assembly.storeMaterials [i].SetTextureScale ("_MainTex", new Vector2(assembly.stores[0].transform.localScale.x, assembly.stores[0].transform.localScale.z) * 100);
		}
		assembly.storeFin.transform.localPosition = new Vector3 (assembly.coulisseG.GetSize(true).x/2, assembly.storeOffset, height);
		assembly.storeFin.transform.localScale = new Vector3 (width - (assembly.coulisseD.GetSize(true).x + assembly.coulisseG.GetSize(true).x)/2, 1, 1);

		assembly.lameFin.transform.localPosition = new Vector3 (assembly.coulisseG.GetSize(true).x, 0, height);
		assembly.lameFin.transform.localScale = new Vector3 (width - assembly.coulisseD.GetSize(true).x - assembly.coulisseG.GetSize(true).x, 1, 1);
		lameHeight = assembly.lames.GetSize (true).z;
		Debug.Log (string.Format ("( {0} - {1} - {2} ) / {3}", height, assembly.caissons[0].GetSize(true).z, assembly.lameFin.GetSize(true).z, lameHeight));
		// Example: 1.75 remaining, end piece 0.07 and piece depth 0.1 give 16.8, so 17 copies are
		// placed.
		nombreLames = (tablierHeight - assembly.lameFin.GetSize(true).z) / lameHeight;
		assembly.lames.transform.localScale = new Vector3 (width - (assembly.coulisseD.GetSize(true).x + assembly.coulisseG.GetSize(true).x)/2, 1, 1);
		for (int i = 0; i < Mathf.CeilToInt(nombreLames); i++) {
			// Copies from earlier calls are reused by index; new ones are instantiated only past
			// the end of the list.
			if (i < lames.Count){
				activeLame = lames[i];
			}else{
				activeLame = Instantiate (assembly.lames.transform);
				activeLame.name = "lame_" + i;
				// Copying the parent and rotation puts each copy in the same local frame as the
				// template.
				activeLame.SetParent (assembly.lames.transform.parent);
				activeLame.localRotation = assembly.lames.transform.localRotation;
				lames.Add (activeLame);
			}
			activeLame.transform.localScale = new Vector3 (width - (assembly.coulisseD.GetSize(true).x + assembly.coulisseG.GetSize(true).x)/2, 1, 1);
			// Index 0 sits just above the end piece, and each later index moves one piece depth
			// further along z.
			activeLame.transform.localPosition = new Vector3 (assembly.coulisseG.GetSize(true).x/2, 0, height - assembly.lameFin.GetSize(true).z - i*assembly.lames.GetSize(true).z);
			activeLame.gameObject.SetActive (true);
		}

		if (Mathf.CeilToInt (nombreLames) < lames.Count) {

			// Walking backwards keeps RemoveAt from shifting entries that are still to be visited.
			for (int i = lames.Count - 1; i >= Mathf.CeilToInt (nombreLames); i--) {
				activeLame = lames [i];
				lames.RemoveAt (i);
				Destroy (activeLame.gameObject);
			}
		}

		// The set of copies may have changed, so colour registrations are rebuilt while the object
		// is active.
		if (gameObject.activeSelf) {
			OnEnable ();
		}
	}

	public void OnEnable(){
		
		if (ColorHandler.linkedObjects == null) {
			return;
		}

		ColorHandler.linkedObjects.Clear ();

		if (lames.Count > 0) {
			// Registers the copy at about three quarters of the list, clamped to the last one.
			// Example: 17 copies give RoundToInt(12.75) = 13, and 1 copy gives index 0.
			ColorHandler.linkedObjects.Register ("tablier", lames [Mathf.Min (Mathf.RoundToInt (lames.Count * 3f / 4), lames.Count - 1)].gameObject);
		}
		for (int i = 0; i < assembly.caissons.Length; i++) {
			ColorHandler.linkedObjects.Register ("caissonR", assembly.caissons [i]);
		}

		// Needs at least two stores; index 1 and index 0 are registered under different keys.
		ColorHandler.linkedObjects.Register ("store", assembly.stores [1]);
		ColorHandler.linkedObjects.Register ("moustiquaire", assembly.stores [0]);

		ColorHandler.UpdateRegistered ();
	}

	/// <summary>
	/// Closed shows every copy and puts the end piece at full height. Open hides the copies and
	/// raises the end piece to the caisson depth.
	/// </summary>
	public void SetStoreState(bool closed){
		for (int i = 0; i < lames.Count; i++) {
			lames [i].gameObject.SetActive (closed);
		}
		assembly.lameFin.transform.localPosition = new Vector3 (assembly.coulisseG.GetSize(true).x, 0,  closed ? height : assembly.caissons [0].GetSize (true).z);
	}
}
