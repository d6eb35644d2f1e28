/*
 * Registers this component with the OutlineEffect on each currently enabled camera when enabled,
 * and removes it from them when disabled. The camera list is read fresh at each call, so a camera
 * enabled in between gets no registration until the next enable. ExecuteInEditMode makes this
 * happen in the editor as well.
 */
using System.Linq;
using UnityEngine;

namespace cakeslice
{
    [ExecuteInEditMode]
    [RequireComponent(typeof (Renderer))]
    public class Outline : MonoBehaviour
    {
        public Renderer Renderer { get; private set; }
        public int color;
        public bool eraseRenderer;

        [HideInInspector] public int originalLayer;
        [HideInInspector] public Material[] originalMaterials;

        private void Awake()
        {
            // Cached in Awake, which Unity calls before OnEnable.
            Renderer = GetComponent<Renderer>();
        }

        private void OnEnable()
        {
            var outlineEffects = Camera.allCameras.AsEnumerable().Select(c => c.GetComponent<OutlineEffect>()).Where(e => e != null);

            foreach (var item in outlineEffects)
            {
                item.AddOutline(this);
            }
        }

        private void OnDisable()
        {
            var outlineEffects = Camera.allCameras.AsEnumerable().Select(c => c.GetComponent<OutlineEffect>()).Where(e => e != null);

            foreach (var item in outlineEffects)
            {
                item.RemoveOutline(this);
            }
        }
    }
}
