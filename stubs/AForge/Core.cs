// Stand-in for the AForge.NET math types (no registry here serves AForge.NET), written from
// PoseEstimation's calls: Point, Vector3 and Matrix3x3 with only the members it uses.
namespace AForge
{
    public struct Point
    {
        public float X;
        public float Y;

        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}

namespace AForge.Math
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", X, Y, Z);
        }
    }

    /// <summary>
    /// V_rc is row r, column c.
    /// </summary>
    public struct Matrix3x3
    {
        public float V00, V01, V02;
        public float V10, V11, V12;
        public float V20, V21, V22;

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}; {3}, {4}, {5}; {6}, {7}, {8}",
                V00, V01, V02, V10, V11, V12, V20, V21, V22);
        }
    }
}
