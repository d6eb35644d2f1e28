/*
 * Sends the negated bool through onEvent and keeps it in sentState; the parameterless overload
 * flips the last sent value, so repeated calls alternate.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoolEventInverter : MonoBehaviour
{
    public bool sentState;

    [System.Serializable]
    public class BoolEvent : UnityEvent<bool>
    {
    }

    public BoolEvent onEvent;

    public void InvertBool(bool val)
    {
        sentState = !val;
        onEvent.Invoke(sentState);
    }

    public void InvertBool()
    {
        sentState = !sentState;
        onEvent.Invoke(sentState);
    }
}
