/*
 * Small helpers shared by the scripts.
 */
using UnityEngine;

public static class UtilityMethods
{
    /// <summary>The rotation that turns the transform to face the point.</summary>
    public static Quaternion SmoothlyLook(Transform _from, Vector3 _target)
    {
        return Quaternion.LookRotation(_target - _from.position);
    }
}
