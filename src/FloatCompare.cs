/*
 * Tests floats, vectors and quaternions for near-equality by absolute difference, inclusive of the
 * tolerance, which defaults to 1e-5; vectors and quaternions are compared component by component.
 */
using UnityEngine;

internal class FloatCompare
{
    public static bool equalAbsError(float x1, float x2, float e)
    {
        return ((x1 <= x2) ? (x2 - x1) : (x1 - x2)) <= e;
    }

    public static bool equalAbsError(float x1, float x2)
    {
        return ((x1 <= x2) ? (x2 - x1) : (x1 - x2)) <= 1E-05f;
    }

    public static bool equalAbsError(Vector3 a, Vector3 b)
    {
        return FloatCompare.equalAbsError(a.x, b.x) && FloatCompare.equalAbsError(a.y, b.y) && FloatCompare.equalAbsError(a.z, b.z);
    }

    /// <summary>
    /// Because the comparison is componentwise, q and -q, which describe the same rotation, compare
    /// unequal.
    /// </summary>
    public static bool equalAbsError(Quaternion a, Quaternion b)
    {
        return FloatCompare.equalAbsError(a.x, b.x) && FloatCompare.equalAbsError(a.y, b.y) && FloatCompare.equalAbsError(a.z, b.z) && FloatCompare.equalAbsError(a.w, b.w);
    }
}
