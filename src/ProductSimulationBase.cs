/*
 * Holds product dimensions in meters as static fields shared by every subclass; the setters take
 * millimeters.
 */
using UnityEngine;
using Zalriria.Tools;
using Zalriria.Enums;

public class ProductSimulationBase : MonoBehaviour
{
    public static float height = 2f; // meters
    public static float width = 1.4f;
    public static float depth = 0.001f;
    
    public static void SetHeight(float value)
    {
        // Millimeters to meters: 2000 becomes 2.
        height = value * 0.001f;
    }
    public static void SetWidth(float value)
    {
        width = value * 0.001f;
    }
    public static void SetDepth(float value)
    {
        depth = value * 0.001f;
    }
}
