// Stand-in for the outline renderer on a camera (cakeslice.OutlineEffect) that cakeslice.Outline registers
// with. There is no renderer: it keeps the outlines added and drops those removed. The outlines are held as
// Behaviours, since cakeslice.Outline is one of the app's scripts, built after the stand-ins.
using System.Collections.Generic;
using UnityEngine;

namespace cakeslice
{
    public class OutlineEffect : MonoBehaviour
    {
        public readonly List<Behaviour> outlines = new List<Behaviour>();

        public void AddOutline(Behaviour outline)
        {
            if (!outlines.Contains(outline)) outlines.Add(outline);
        }

        public void RemoveOutline(Behaviour outline)
        {
            outlines.Remove(outline);
        }
    }
}
