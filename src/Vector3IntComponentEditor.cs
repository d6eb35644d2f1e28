/*
 * Builds a Vector3Int one component at a time, from ints or from parseable text such as UI input.
 * The vector is sent through onPop only when PopVector is called.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class Vector3IntComponentEditor : MonoBehaviour
{
    public Vector3IntEvent onPop;
    public Vector3Int vector = Vector3Int.zero;

    public void SetX(string x)
    {
        int value = 0;
        // Text that fails int.TryParse, such as "1.5", leaves the component unchanged instead of
        // resetting it to zero.
        if (int.TryParse(x, out value))
        {
            SetX(value);
        }
    }

    public void SetX(int x)
    {
        vector.x = x;
    }
    public void SetY(string y)
    {
        var value = 0;
        if (int.TryParse(y, out value))
        {
            SetY(value);
        }
    }

    public void SetY(int y)
    {
        vector.y = y;
    }
    public void SetZ(string z)
    {
        var value = 0;
        if (int.TryParse(z, out value))
        {
            SetZ(value);
        }
    }

    public void SetZ(int z)
    {
        vector.z = z;
    }

    public void PopVector()
    {
        onPop.Invoke(vector);
    }
}
