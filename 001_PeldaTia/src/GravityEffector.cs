/*
 * Registers itself in GlobalGravity while enabled and pulls points inside its radius toward its
 * position.
 */
using System;
using UnityEngine;

public class GravityEffector : MonoBehaviour
{
    enum Form
    {
        Sphere,
        Box,
    }

    enum Type
    {
        toDown,
        toCenter,
    }
    [SerializeField]
    float _force = 9f;
    [SerializeField]
    float _radius = 15f;

    #region Methods

    private void Start()
    {
    }

    void Update()
    {
    }

    private void OnEnable()
    {
        GlobalGravity.Effectors.Add(this);
    }

    private void OnDisable()
    {
        GlobalGravity.Effectors.Remove(this);
    }

    public bool EffectOnPoint(Vector3 point, out Vector3 gravityEffect)
    {
        var distToEffector = transform.position - point;
        // Strength is 6.67 times _force over squared distance, e.g. _force 9 at distance 2 gives
        // about 15; points at or beyond _radius get zero and false.
        if (distToEffector.magnitude < _radius)
        {
            gravityEffect = distToEffector.normalized * (6.67f * _force / (distToEffector.magnitude * distToEffector.magnitude));
            return true;
        }
        else
        {
            gravityEffect = Vector3.zero;
            return false;
        }
    }

    #endregion
}
