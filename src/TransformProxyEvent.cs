/*
 * Re-emits this object's local position, rotation or scale through events on request. InitRotation
 * sets the local rotation from initRotation, read as Euler angles in degrees.
 */
using Zalriria.StandardEvents;
using UnityEngine;

public class TransformProxyEvent : MonoBehaviour
{
    public Vector3 initRotation;

    public Vector3Event onPos;
    public QuaternionEvent onRot;
    public Vector3Event onScale;

    public void PopPosition()
    {
        onPos.Invoke(transform.localPosition);
    }

    public void PopRotation()
    {
        onRot.Invoke(transform.localRotation);
    }

    public void PopScale()
    {
        onScale.Invoke(transform.localScale);
    }

    public void InitRotation()
    {
        Debug.Log(initRotation + " > " + Quaternion.Euler(initRotation));
        transform.localRotation = Quaternion.Euler(initRotation);
    }
}
