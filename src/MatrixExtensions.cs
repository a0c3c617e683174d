using UnityEngine;

public static class MatrixExtensions
{
    /// <summary>
    /// The rotation part of the matrix as a quaternion. The largest of w, x, y and z is found
    /// first from the diagonal, so the square root never comes near zero.
    /// </summary>
    public static Quaternion ExtractRotation(this Matrix4x4 matrix)
    {
        float m00 = matrix[0, 0], m11 = matrix[1, 1], m22 = matrix[2, 2];
        float trace = m00 + m11 + m22;
        if (trace > 0)
        {
            float s = (float)System.Math.Sqrt(trace + 1) * 2;
            return new Quaternion((matrix[2, 1] - matrix[1, 2]) / s, (matrix[0, 2] - matrix[2, 0]) / s, (matrix[1, 0] - matrix[0, 1]) / s, s / 4);
        }
        if (m00 > m11 && m00 > m22)
        {
            float s = (float)System.Math.Sqrt(1 + m00 - m11 - m22) * 2;
            return new Quaternion(s / 4, (matrix[0, 1] + matrix[1, 0]) / s, (matrix[0, 2] + matrix[2, 0]) / s, (matrix[2, 1] - matrix[1, 2]) / s);
        }
        if (m11 > m22)
        {
            float s = (float)System.Math.Sqrt(1 + m11 - m00 - m22) * 2;
            return new Quaternion((matrix[0, 1] + matrix[1, 0]) / s, s / 4, (matrix[1, 2] + matrix[2, 1]) / s, (matrix[0, 2] - matrix[2, 0]) / s);
        }
        float t = (float)System.Math.Sqrt(1 + m22 - m00 - m11) * 2;
        return new Quaternion((matrix[0, 2] + matrix[2, 0]) / t, (matrix[1, 2] + matrix[2, 1]) / t, t / 4, (matrix[1, 0] - matrix[0, 1]) / t);
    }
}
