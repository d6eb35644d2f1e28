/*
 * Splits a bool into two parameterless events: true fires onTrue and false fires onFalse, and
 * InvertBool and Process route the value the same way.
 */
using UnityEngine;
using Zalriria.StandardEvents;

public class BoolEventDecomposer : MonoBehaviour
{
    public BasicEvent onTrue, onFalse;

    public void InvertBool(bool val)
    {
        if (val)
        {
            onTrue.Invoke();
        }
        else
        {
            onFalse.Invoke();
        }
    }

    public void Process(bool val)
    {
        if (val)
        {
            onTrue.Invoke();
        }
        else
        {
            onFalse.Invoke();
        }
    }
}
