using Zalriria.Tools;
using UnityEngine;
using UnityEngine.Events;

public class StringCompareEvent : MonoBehaviour
{
    //The class that allow to compare a given value with a reference value to allow different events if the given value fit the criterias

    public StringTools.StringTest compareType;
    public string compareReference;

    public Zalriria.StandardEvents.BoolEvent onCompare;

    public void Compare(string value)
    {
        Debug.Log(value + " contains " + compareReference + " ?");
        onCompare.Invoke(StringTools.TestString(value, compareType, compareReference));
    }
}
