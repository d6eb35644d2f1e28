// Stand-in for the AForge.NET POSIT estimators, written from PoseEstimation's calls and the
// published algorithms: DeMenthon & Davis' POSIT for non-coplanar points and Oberkampf, DeMenthon &
// Davis' POSIT for coplanar points, whose best pose is then finished by Levenberg-Marquardt on the
// image error; the alternative pose is the other branch as coplanar POSIT leaves it.
// Camera frame: x right, y up, z forward. A model point M lies at R * M + T and its image is
// focalLength * (x / z, y / z). The first model point is the reference point.
using MathNet.Numerics.LinearAlgebra;

namespace AForge.Math.Geometry
{
    public class Posit
    {
        private readonly Vector3[] modelPoints;
        private readonly float focalLength;
        private readonly Matrix<double> modelVectors;
        private readonly Matrix<double> modelPseudoInverse;

        public Posit(Vector3[] modelPoints, float focalLength)
        {
            this.modelPoints = modelPoints;
            this.focalLength = focalLength;
            modelVectors = PositMath.ModelVectors(modelPoints);
            modelPseudoInverse = modelVectors.PseudoInverse();
        }

        public void EstimatePose(Point[] imagePoints, out Matrix3x3 rotation, out Vector3 translation)
        {
            double[] eps = new double[modelPoints.Length - 1];
            PositMath.Pose pose = null;
            for (int iteration = 0; iteration < PositMath.MaxIterations; iteration++)
            {
                Vector<double> x, y;
                PositMath.ImageVectors(imagePoints, eps, out x, out y);
                Vector<double> i = modelPseudoInverse * x;
                Vector<double> j = modelPseudoInverse * y;
                pose = PositMath.MakePose(i, j, imagePoints[0], modelPoints[0], focalLength);
                if (PositMath.UpdateEps(pose, modelVectors, eps))
                    break;
            }
            rotation = PositMath.ToMatrix3x3(pose.R);
            translation = PositMath.ToVector3(pose.T);
        }
    }

    public class CoplanarPosit
    {
        private readonly Vector3[] modelPoints;
        private readonly float focalLength;
        private readonly Matrix<double> modelVectors;
        private readonly Matrix<double> modelPseudoInverse;
        private readonly Vector<double> modelNormal;

        public Matrix3x3 BestEstimatedRotation { get; private set; }
        public Vector3 BestEstimatedTranslation { get; private set; }
        public Matrix3x3 AlternateEstimatedRotation { get; private set; }
        public Vector3 AlternateEstimatedTranslation { get; private set; }

        public CoplanarPosit(Vector3[] modelPoints, float focalLength)
        {
            this.modelPoints = modelPoints;
            this.focalLength = focalLength;
            modelVectors = PositMath.ModelVectors(modelPoints);
            modelPseudoInverse = modelVectors.PseudoInverse();
            // The right singular vector of the smallest singular value is the plane's normal.
            modelNormal = modelVectors.Svd(true).VT.Row(2);
        }

        public void EstimatePose(Point[] imagePoints, out Matrix3x3 rotation, out Vector3 translation)
        {
            // The first iteration gives two poses; each starts a branch that keeps, at every later
            // iteration, the better of its two poses.
            PositMath.Pose[] branches = TwoPoses(imagePoints, new double[modelPoints.Length - 1]);
            for (int b = 0; b < 2; b++)
            {
                double[] eps = new double[modelPoints.Length - 1];
                PositMath.UpdateEps(branches[b], modelVectors, eps);
                for (int iteration = 1; iteration < PositMath.MaxIterations; iteration++)
                {
                    PositMath.Pose[] poses = TwoPoses(imagePoints, eps);
                    branches[b] = poses[0].Error <= poses[1].Error ? poses[0] : poses[1];
                    if (PositMath.UpdateEps(branches[b], modelVectors, eps))
                        break;
                }
            }
            // Close to a face-on view the iteration cannot settle (the tilt comes from a square root
            // of small numbers), so the best branch is finished by Levenberg-Marquardt on the image
            // error; the other is left as it is, the alternative pose.
            int best = branches[0].Error <= branches[1].Error ? 0 : 1;
            PositMath.Refine(branches[best], modelPoints, imagePoints, focalLength);
            BestEstimatedRotation = PositMath.ToMatrix3x3(branches[best].R);
            BestEstimatedTranslation = PositMath.ToVector3(branches[best].T);
            AlternateEstimatedRotation = PositMath.ToMatrix3x3(branches[1 - best].R);
            AlternateEstimatedTranslation = PositMath.ToVector3(branches[1 - best].T);
            rotation = BestEstimatedRotation;
            translation = BestEstimatedTranslation;
        }

        private PositMath.Pose[] TwoPoses(Point[] imagePoints, double[] eps)
        {
            Vector<double> x, y;
            PositMath.ImageVectors(imagePoints, eps, out x, out y);
            Vector<double> i0 = modelPseudoInverse * x;
            Vector<double> j0 = modelPseudoInverse * y;

            // I = I0 + lambda * u, J = J0 + mu * u with |I| = |J| and I . J = 0:
            // (lambda + i mu)^2 = (|J0|^2 - |I0|^2) - 2i (I0 . J0).
            double a = j0.DotProduct(j0) - i0.DotProduct(i0);
            double b = -2 * i0.DotProduct(j0);
            double rho = System.Math.Sqrt(System.Math.Sqrt(a * a + b * b));
            double theta = System.Math.Atan2(b, a) / 2;
            Vector<double> lambda = modelNormal * (rho * System.Math.Cos(theta));
            Vector<double> mu = modelNormal * (rho * System.Math.Sin(theta));

            PositMath.Pose[] poses =
            {
                PositMath.MakePose(i0 + lambda, j0 + mu, imagePoints[0], modelPoints[0], focalLength),
                PositMath.MakePose(i0 - lambda, j0 - mu, imagePoints[0], modelPoints[0], focalLength)
            };
            foreach (PositMath.Pose pose in poses)
                pose.Error = PositMath.ImageError(pose, modelPoints, imagePoints, focalLength);
            return poses;
        }
    }

    internal static class PositMath
    {
        public const int MaxIterations = 100;
        private const double Tolerance = 1e-12;

        public class Pose
        {
            public Matrix<double> R;
            public Vector<double> T;
            public double Z0;
            public double Error;
        }

        public static Matrix<double> ModelVectors(Vector3[] points)
        {
            return Matrix<double>.Build.Dense(points.Length - 1, 3, (r, c) => Get(points[r + 1], c) - Get(points[0], c));
        }

        /// <summary>
        /// x_i (1 + eps_i) - x_0 and the same for y, for i = 1..n-1.
        /// </summary>
        public static void ImageVectors(Point[] imagePoints, double[] eps, out Vector<double> x, out Vector<double> y)
        {
            x = Vector<double>.Build.Dense(eps.Length, i => imagePoints[i + 1].X * (1 + eps[i]) - imagePoints[0].X);
            y = Vector<double>.Build.Dense(eps.Length, i => imagePoints[i + 1].Y * (1 + eps[i]) - imagePoints[0].Y);
        }

        /// <summary>
        /// I and J are the first two rows of R scaled by f / Z0, Z0 being the reference point's depth.
        /// </summary>
        public static Pose MakePose(Vector<double> i, Vector<double> j, Point image0, Vector3 model0, double focalLength)
        {
            double scale = (i.L2Norm() + j.L2Norm()) / 2;
            Vector<double> ui = i.Normalize(2);
            Vector<double> uj = j.Normalize(2);
            Vector<double> uk = Vector<double>.Build.DenseOfArray(new[]
            {
                ui[1] * uj[2] - ui[2] * uj[1],
                ui[2] * uj[0] - ui[0] * uj[2],
                ui[0] * uj[1] - ui[1] * uj[0]
            });
            Matrix<double> rows = Matrix<double>.Build.DenseOfRowVectors(ui, uj, uk);
            // The nearest rotation to the rows i, j, i x j.
            var svd = rows.Svd(true);
            Matrix<double> r = svd.U * svd.VT;

            double z0 = focalLength / scale;
            Vector<double> p0 = Vector<double>.Build.DenseOfArray(new[] { image0.X * z0 / focalLength, image0.Y * z0 / focalLength, z0 });
            Vector<double> m0 = ToVector(model0);
            return new Pose { R = r, T = p0 - r * m0, Z0 = z0 };
        }

        /// <summary>
        /// eps_i = (k . (M_i - M_0)) / Z0; returns whether they have stopped changing.
        /// </summary>
        public static bool UpdateEps(Pose pose, Matrix<double> modelVectors, double[] eps)
        {
            Vector<double> next = modelVectors * pose.R.Row(2) / pose.Z0;
            bool converged = true;
            for (int i = 0; i < eps.Length; i++)
            {
                converged &= System.Math.Abs(next[i] - eps[i]) < Tolerance;
                eps[i] = next[i];
            }
            return converged;
        }

        public static double ImageError(Pose pose, Vector3[] modelPoints, Point[] imagePoints, double focalLength)
        {
            double error = 0;
            for (int n = 0; n < modelPoints.Length; n++)
            {
                Vector<double> m = ToVector(modelPoints[n]);
                Vector<double> p = pose.R * m + pose.T;
                if (p[2] <= 0)
                    return double.PositiveInfinity;
                double dx = focalLength * p[0] / p[2] - imagePoints[n].X;
                double dy = focalLength * p[1] / p[2] - imagePoints[n].Y;
                error += System.Math.Sqrt(dx * dx + dy * dy);
            }
            return error / modelPoints.Length;
        }

        /// <summary>
        /// Levenberg-Marquardt on the image error over a small rotation w (R becomes exp([w]x) R) and T;
        /// a pose with a point behind the camera is left as it is.
        /// </summary>
        public static void Refine(Pose pose, Vector3[] modelPoints, Point[] imagePoints, double focalLength)
        {
            double damping = 1e-3;
            for (int iteration = 0; iteration < MaxIterations && !double.IsInfinity(pose.Error); iteration++)
            {
                int n = modelPoints.Length;
                Matrix<double> jacobian = Matrix<double>.Build.Dense(2 * n, 6);
                Vector<double> residual = Vector<double>.Build.Dense(2 * n);
                for (int k = 0; k < n; k++)
                {
                    Vector<double> m = pose.R * ToVector(modelPoints[k]);
                    Vector<double> p = m + pose.T;
                    residual[2 * k] = focalLength * p[0] / p[2] - imagePoints[k].X;
                    residual[2 * k + 1] = focalLength * p[1] / p[2] - imagePoints[k].Y;
                    // d(image)/dp, then dp/dT = I and dp/dw = -[R M]x.
                    double[,] dImage = { { focalLength / p[2], 0, -focalLength * p[0] / (p[2] * p[2]) }, { 0, focalLength / p[2], -focalLength * p[1] / (p[2] * p[2]) } };
                    double[,] dRotation = { { 0, m[2], -m[1] }, { -m[2], 0, m[0] }, { m[1], -m[0], 0 } };
                    for (int r = 0; r < 2; r++)
                        for (int c = 0; c < 3; c++)
                        {
                            jacobian[2 * k + r, c] = dImage[r, 0] * dRotation[0, c] + dImage[r, 1] * dRotation[1, c] + dImage[r, 2] * dRotation[2, c];
                            jacobian[2 * k + r, 3 + c] = dImage[r, c];
                        }
                }
                Matrix<double> normal = jacobian.TransposeThisAndMultiply(jacobian);
                Vector<double> gradient = jacobian.TransposeThisAndMultiply(residual);
                Vector<double> step = (normal + Matrix<double>.Build.DenseDiagonal(6, 6, damping * normal.Diagonal().Maximum())).Solve(-gradient);
                Pose next = new Pose { R = Rotation(step[0], step[1], step[2]) * pose.R, T = pose.T + step.SubVector(3, 3), Z0 = pose.Z0 };
                next.Error = ImageError(next, modelPoints, imagePoints, focalLength);
                if (next.Error < pose.Error)
                {
                    bool converged = pose.Error - next.Error < Tolerance;
                    pose.R = next.R;
                    pose.T = next.T;
                    pose.Error = next.Error;
                    damping /= 10;
                    if (converged)
                        break;
                }
                else if ((damping *= 10) > 1e10)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// exp([w]x) by Rodrigues' formula.
        /// </summary>
        private static Matrix<double> Rotation(double wx, double wy, double wz)
        {
            double angle = System.Math.Sqrt(wx * wx + wy * wy + wz * wz);
            Matrix<double> k = Matrix<double>.Build.DenseOfArray(new[,] { { 0, -wz, wy }, { wz, 0, -wx }, { -wy, wx, 0 } });
            if (angle > 0)
                k /= angle;
            return Matrix<double>.Build.DenseIdentity(3) + k * System.Math.Sin(angle) + k * k * (1 - System.Math.Cos(angle));
        }

        public static Matrix3x3 ToMatrix3x3(Matrix<double> r)
        {
            return new Matrix3x3
            {
                V00 = (float)r[0, 0], V01 = (float)r[0, 1], V02 = (float)r[0, 2],
                V10 = (float)r[1, 0], V11 = (float)r[1, 1], V12 = (float)r[1, 2],
                V20 = (float)r[2, 0], V21 = (float)r[2, 1], V22 = (float)r[2, 2]
            };
        }

        public static Vector3 ToVector3(Vector<double> t)
        {
            return new Vector3((float)t[0], (float)t[1], (float)t[2]);
        }

        private static Vector<double> ToVector(Vector3 v)
        {
            return Vector<double>.Build.DenseOfArray(new double[] { v.X, v.Y, v.Z });
        }

        private static double Get(Vector3 v, int c)
        {
            return c == 0 ? v.X : c == 1 ? v.Y : v.Z;
        }
    }
}
