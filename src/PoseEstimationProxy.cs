/*
 * Links UnityEvent wiring to the PoseEstimation singleton. It polls until the instance exists to
 * publish its default factor once, and relays focal length changes, pose refresh requests and new
 * model points.
 */
using UnityEngine;

public class PoseEstimationProxy : MonoBehaviour
{
    [System.Serializable] public class FloatEvent : UnityEngine.Events.UnityEvent<float> { }
    public FloatEvent onDefaultFactor;

    void Start()
    {
        Invoke("GetDefaultFactor", 0.5f);
    }

    void Update()
    {
        
    }

    void GetDefaultFactor()
    {
        if (PoseEstimation.instance != null)
        {
            onDefaultFactor.Invoke(PoseEstimation.instance.defaultFactor);
        }
        else
        {
            // Retries every half second until the singleton appears, so listeners get the default
            // factor as soon as it can be read.
            Invoke("GetDefaultFactor", 0.5f);
        }
    }

    public void SetFocalLengthFactor(float factor)
    {
        PoseEstimation.UpdateFocalLengthFactor(factor);
        // Re-estimates immediately so the new factor takes effect without a separate refresh call.
        PoseEstimation.instance.EstimatePose();
    }

    public void UpdateCurrentPose()
    {
        if (PoseEstimation.instance != null)
        {
            PoseEstimation.instance.EstimatePose();
        }
    }

    public void SetModelPoints(Vector3[] vectorArray)
    {
        PoseEstimation.RegisterNewModelPoints(vectorArray);
    }
}
