/*
 * Parses a string as a float and raises onEvaluation; text that fails to parse raises nothing.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class ToFloatEvent : MonoBehaviour {

    public FloatEvent onEvaluation;

    public void Evaluate(string stringValue)
    {
        float value = 0;
        if (float.TryParse(stringValue, out value))
        {
            onEvaluation.Invoke(value);
        }
    }
}
