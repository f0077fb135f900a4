/*
 * Keeps a static registry of enabled effectors and sums them into the gravity at a point, and can
 * turn an object's up axis against a gravity vector.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalGravity
{
    #region Static properties

    public static List<GravityEffector> Effectors { get { return _effectors; } }

    #endregion

    #region Fields

    private static List<GravityEffector> _effectors = new List<GravityEffector>();

    #endregion

    #region Static methods

    /// <summary>
    /// Starts from Physics.gravity and adds each in-range effector's pull; with none in range the
    /// result is plain Physics.gravity.
    /// </summary>
    public static Vector3 GetGravity(Vector3 point)
    {
        var result = Physics.gravity;

        foreach (GravityEffector ge in Effectors)
        {
            Vector3 impl;
            if (ge.EffectOnPoint(point, out impl))
                result += impl;
        }
        return result;
    }

    public static Transform AlignTransformByVector(Transform transform, Vector3 vector, float deltaRotationByVector)
    {
        var forwardTransform = transform.forward;

        transform.up = -vector.normalized;
        var angleRot = deltaRotationByVector;
        // The old forward, flattened in the new local frame, adds its signed angle to the delta,
        // so a zero delta keeps the heading, e.g. local (1,0,1) gives +45 degrees.
        forwardTransform = transform.InverseTransformVector(forwardTransform);

        forwardTransform.y = 0;
        if (forwardTransform.x < 0)
            angleRot -= Vector3.Angle(forwardTransform, Vector3.forward);
        else
            angleRot += Vector3.Angle(forwardTransform, Vector3.forward);

        transform.Rotate(Vector3.up, angleRot, Space.Self);

        return transform;
    }

    #endregion
}
