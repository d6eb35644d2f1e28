/*
 * Estimates the pose of a four-point model from four projected image points with AForge's POSIT or
 * coplanar POSIT, then places the scene object named SuperCube at the chosen result. Static entry
 * points go through the single instance set in Start; model points registered before that instance
 * exists are queued and applied on its next Update. SetImagePoints turns ground-plane points into
 * screen coordinates centred on the screen middle, and EstimatePose feeds them to the solver with
 * the focal length. The B and A keys choose whether the best or the alternate estimate is applied.
 */
using UnityEngine;
using AForge.Math.Geometry;

public class PoseEstimation : MonoBehaviour
{
    /// <summary>
    /// Static, so the key choice made in Update decides which estimate every EstimatePose call
    /// applies.
    /// </summary>
    public static EstimationType type;
    public enum EstimationType
    {
        Best,
        Alternative
    }

    /// <summary>
    /// Multiplies the height-minus-width term in UpdateFocalLength.
    /// </summary>
    public static float factor = 1;
    /// <summary>
    /// Assigned in Start; UpdateFocalLength dereferences it, so it must run after Start.
    /// </summary>
    public static PoseEstimation instance;

    //The projection matrix calculator
    public bool useCoplanarPosit;

    //3D model world coordinates
    public Vector3[] modelPoints;

    private string translationVectorStr;
    private string rotationMatrixStr;

    //The image coordinates
    public Vector3[] imagePoints;

    //The model's radius  
    public float modelRadius;

    /// <summary>
    /// Factor that makes UpdateFocalLength reproduce the focal length Start computed.
    /// </summary>
    public float defaultFactor;
    public float focalLengthBase;
    public float focalLength;
    public bool isPoseEstimated;

    public Quaternion bestRotation;
    public Quaternion alternateRotation;
    public Vector3 bestTranslationVector;
    public Vector3 alternateTranslationVector;

    public Transform obj;

    public static void UpdateFocalLengthFactor(float adjustmentFactor)
    {
        factor = adjustmentFactor;
        UpdateFocalLength();
    }

    public static void UpdateFocalLength()
    {
        // Example: a 1080x1920 screen with factor 0.5 gives 1080 + 840 * 0.5 = 1500.
        instance.focalLength = instance.focalLengthBase + (Screen.height - Screen.width) * PoseEstimation.factor;
        Debug.Log("New focal length: " + instance.focalLength);
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        // Starts as the mean of the screen sides, e.g. (1080 + 1920) * 0.5 = 1500.
        instance.focalLength = (Screen.width + Screen.height) * 0.5f;
        instance.focalLengthBase = Screen.width;
        int diff = (Screen.height - Screen.width);
        // Solves base + diff * factor = focalLength for the factor: (1500 - 1080) / 840 = 0.5 in
        // the example; a square screen divides by 1 and gets 0, since focalLength then equals
        // base.
        instance.defaultFactor = (instance.focalLength - instance.focalLengthBase) / (diff == 0 ? 1 : diff);
        GetObject();
    }

    /// <summary>
    /// Holds points registered while no instance existed; Update applies and clears them.
    /// </summary>
    private static Vector3[] queuedModelPoints;
    void Update()
    {
        if (queuedModelPoints != null)
        {
            SetModelPoints(queuedModelPoints);
            queuedModelPoints = null;
        }

        // B wins if both keys go down in the same frame.
        if (Input.GetKeyDown(KeyCode.B))
        {
            type = EstimationType.Best;
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            type = EstimationType.Alternative;
        }
    }

    void GetObject()
    {
        GameObject found = GameObject.Find("SuperCube");
        // Stays null when no active object has that name; EstimatePose repeats the lookup.
        obj = found != null ? found.transform : null;
    }


    /// <summary>
    /// Treats each point's x and y as world X and Z on the ground plane, projects it with the main
    /// camera, and moves the origin to the screen centre, e.g. screen (960, 540) on 1920x1080
    /// becomes (0, 0); depth is dropped.
    /// </summary>
    public void SetImagePoints(Vector2[] points)
    {
        imagePoints = new Vector3[points.Length];

        for (int i = 0; i < points.Length; i++)
        {
            imagePoints[i] = Camera.main.WorldToScreenPoint(new Vector3(points[i].x, 0, points[i].y));
            imagePoints[i].x -= Screen.width * 0.5f;
            imagePoints[i].y -= Screen.height * 0.5f;
            imagePoints[i].z = 0;
        }
    }
    public void SetModelPoints(Vector3[] points)
    {
        modelPoints = points;
    }

    /// <summary>
    /// Returns silently until Start has set instance.
    /// </summary>
    public static void EstimatePoseFor(Vector2[] imgPoints)
    {
        if (instance == null)
            return;

        instance.SetImagePoints(imgPoints);
        instance.EstimatePose();
    }


    /// <summary>
    /// With an instance the points apply at once and any older queue is discarded; otherwise they
    /// wait for the first Update.
    /// </summary>
    public static void RegisterNewModelPoints(Vector3[] mPoints)
    {
        if (instance != null)
        {
            instance.SetModelPoints(mPoints);
            queuedModelPoints = null;
        }
        else
        {
            queuedModelPoints = mPoints;
        }
    }

    //Estimate the pose
    public void EstimatePose()
    {
        Debug.Log("Estimating pose");
        // Both solvers take exactly four correspondences, so any other count stops here before the
        // solver runs.
        if (imagePoints.Length != 4)
        {
            Debug.LogError("Some image coordinates are not specified.");
            return;
        }
        if (modelPoints.Length != 4)
        {
            Debug.LogError("Some model coordinates are not specified.");
            return;
        }

        // Plain average of the four model points.
        Vector3 centroid = new Vector3((modelPoints[0].x + modelPoints[1].x + modelPoints[2].x + modelPoints[3].x) / 4,
                                       (modelPoints[0].y + modelPoints[1].y + modelPoints[2].y + modelPoints[3].y) / 4,
                                       (modelPoints[0].z + modelPoints[1].z + modelPoints[2].z + modelPoints[3].z) / 4);

        // Radius is the largest distance from the centroid; it is stored in the field but neither
        // solver receives it.
        modelRadius = 0.0f;
        foreach (Vector3 point in modelPoints)
        {
            float distance = Vector3.Distance(point, centroid);

            if (distance > modelRadius)
                modelRadius = distance;
        }

        if (!useCoplanarPosit)
        {
            //Normal POSIT
            Posit pose = new Posit(ToPluginVector3Array(modelPoints), focalLength);
            AForge.Math.Vector3 translationVector;
            AForge.Math.Matrix3x3 rotationMatrix;
            AForge.Point[] newimgPoints = new AForge.Point[imagePoints.Length];
            for (int i = 0; i < imagePoints.Length; i++)
            {
                newimgPoints[i] = new AForge.Point(imagePoints[i].x, imagePoints[i].y);
            }

            pose.EstimatePose(newimgPoints, out rotationMatrix, out translationVector);

            // POSIT gives a single pose, so it stands for both choices of type.
            bestRotation = alternateRotation = ToUnityQuaternion(rotationMatrix);
            bestTranslationVector = alternateTranslationVector = ToUnityVector3(translationVector);
        }
        else
        {
            //Coplanar POSIT
            CoplanarPosit pose = new CoplanarPosit(ToPluginVector3Array(modelPoints), focalLength);

            AForge.Math.Vector3 translationVector;
            AForge.Math.Matrix3x3 rotationMatrix;

            AForge.Point[] newimgPoints = new AForge.Point[imagePoints.Length];
            for (int i = 0; i < imagePoints.Length; i++)
            {
                newimgPoints[i] = new AForge.Point(imagePoints[i].x, imagePoints[i].y);
            }

            pose.EstimatePose(newimgPoints, out rotationMatrix, out translationVector);

            translationVectorStr = translationVector.ToString();
            rotationMatrixStr = rotationMatrix.ToString();

            // Only the best rotation's first element is checked, and only a log follows; the
            // values are still converted below.
            if (float.IsNaN(pose.BestEstimatedRotation.V00))
            {
                Debug.LogError("NaN detected!");
            }

            // Coplanar POSIT yields two candidate poses; both are kept so type can pick one when
            // applying.
            bestRotation = ToUnityQuaternion(pose.BestEstimatedRotation);
            bestTranslationVector = ToUnityVector3(pose.BestEstimatedTranslation);

            alternateRotation = ToUnityQuaternion(pose.AlternateEstimatedRotation);
            alternateTranslationVector = ToUnityVector3(pose.AlternateEstimatedTranslation);

            Matrix4x4 projectionMatrix = new Matrix4x4();
            projectionMatrix.SetTRS(bestTranslationVector, bestRotation, Vector3.one);
        }
        
        // Set whether or not obj is found, so it marks that an estimate ran, not that it was
        // applied.
        isPoseEstimated = true;


        // Repeats the lookup in case SuperCube appeared after Start.
        if (obj == null)
        {
            GetObject();
        }

        if (obj != null)
        {
            // Writes local transform values and resets scale to one for either choice.
            switch (type)
            {
                case EstimationType.Best:
                    obj.localPosition = bestTranslationVector;
                    obj.localRotation = bestRotation;
                    obj.localScale = Vector3.one;
                    break;
                case EstimationType.Alternative:
                    obj.localPosition = alternateTranslationVector;
                    obj.localRotation = alternateRotation;
                    obj.localScale = Vector3.one;
                    break;
            }
        }
    }





    //Converts a Unity Vector3 to a plugin Vector3
    public AForge.Math.Vector3 ToPluginVector3(Vector3 vec)
    {
        return new AForge.Math.Vector3(vec.x, vec.y, vec.z);
    }
    public Vector3 ToUnityVector3(AForge.Math.Vector3 vec)
    {
        return new Vector3(vec.X, vec.Y, vec.Z);
    }


    //Converts an array of Unity Vector3s to an array of plugin Vector3s
    public AForge.Math.Vector3[] ToPluginVector3Array(Vector3[] vec)
    {
        AForge.Math.Vector3[] newvec = new AForge.Math.Vector3[vec.Length];

        for (int i = 0; i < vec.Length; i++)
        {
            newvec[i] = ToPluginVector3(vec[i]);
        }

        return newvec;
    }
    public Vector3[] ToUnityVector3Array(AForge.Math.Vector3[] vec)
    {
        Vector3[] newvec = new Vector3[vec.Length];

        for (int i = 0; i < vec.Length; i++)
        {
            newvec[i] = ToUnityVector3(vec[i]);
        }

        return newvec;
    }




    //Converts a plugin Matrix3x3 (rotation matrix) to a Unity Quaternion (rotation)
    public UnityEngine.Quaternion ToUnityQuaternion(AForge.Math.Matrix3x3 pluginMatrix)
    {
        // Puts the rotation in the upper-left 3x3 with zero translation and reads it back through
        // Matrix4x4.rotation; elements are copied one-for-one, with no axis or handedness change.
        Matrix4x4 _matrix = new Matrix4x4();
        _matrix.m00 = pluginMatrix.V00;
        _matrix.m01 = pluginMatrix.V01;
        _matrix.m02 = pluginMatrix.V02;
        _matrix.m03 = 0;
        _matrix.m10 = pluginMatrix.V10;
        _matrix.m11 = pluginMatrix.V11;
        _matrix.m12 = pluginMatrix.V12;
        _matrix.m13 = 0;
        _matrix.m20 = pluginMatrix.V20;
        _matrix.m21 = pluginMatrix.V21;
        _matrix.m22 = pluginMatrix.V22;
        _matrix.m23 = 0;
        _matrix.m30 = 0;
        _matrix.m31 = 0;
        _matrix.m32 = 0;
        _matrix.m33 = 1;
        return _matrix.rotation;
    }
}
