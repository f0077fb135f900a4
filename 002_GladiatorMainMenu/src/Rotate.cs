/*
 * Spins the object while it is enabled: a coroutine turns it 30 degrees about Vector3.back every
 * 0.1 scaled seconds, about 300 degrees a second, and OnDisable stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private Coroutine spinRoutine;

    // Rotate Content permanently
    void OnEnable()
    {
        spinRoutine = StartCoroutine(Spin());
    }

    public void OnDisable()
    {
        if (spinRoutine != null)
            StopCoroutine(spinRoutine);
    }

    IEnumerator Spin()
    {
        while (true)
        {
            //Spin image clockwise every tenth of a second
            transform.Rotate(Vector3.back, 30f);
            yield return new WaitForSeconds(.1f);
        }
    }
}
