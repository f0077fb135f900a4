/*
 * Replaces built-in gravity on this object's Rigidbody with the summed field from GlobalGravity,
 * applied each physics step as mass-independent acceleration.
 */
using UnityEngine;

public class AddGlobalGravityEffect : MonoBehaviour
{
    #region Fields

    private Rigidbody _rigidbody;

    #endregion

    #region Methods

    private void Start()
    {
    }

    #endregion

    #region Implemented interfaces

    private void FixedUpdate()
    {
        // The body is looked up lazily and its own gravity switched off; force starts on the step
        // after it is found.
        if (_rigidbody == null)
        {
            if (GetComponent<Rigidbody>())
            {
                _rigidbody = GetComponent<Rigidbody>();
                _rigidbody.useGravity = false;
            }
            return;
        }
        _rigidbody.AddForce(GlobalGravity.GetGravity(transform.position), ForceMode.Acceleration);
    }

    #endregion
}
