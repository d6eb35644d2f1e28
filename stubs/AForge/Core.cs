// Stand-in for the AForge.NET math types, written from PoseEstimation's calls: Point, Vector3 and
// Matrix3x3 with only the members it uses.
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
    }

    /// <summary>
    /// V_rc is row r, column c.
    /// </summary>
    public struct Matrix3x3
    {
        public float V00, V01, V02;
        public float V10, V11, V12;
        public float V20, V21, V22;
    }
}
