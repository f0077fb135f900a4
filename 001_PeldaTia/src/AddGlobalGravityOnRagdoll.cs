/*
 * On start, gives every Rigidbody under this object, ragdoll parts included, exactly one
 * AddGlobalGravityEffect so all feel the custom field.
 */
using UnityEngine;

public class AddGlobalGravityOnRagdoll : MonoBehaviour
{
    private void Start()
    {
        foreach (var physChildBody in GetComponentsInChildren<Rigidbody>())
        {
            if (physChildBody.gameObject.GetComponent<AddGlobalGravityEffect>() == null)
                physChildBody.gameObject.AddComponent<AddGlobalGravityEffect>();
        }
    }
}
