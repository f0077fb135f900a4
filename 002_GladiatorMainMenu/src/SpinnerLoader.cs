/*
 * Turns its transform 30 degrees about Vector3.back every 0.1 seconds; the coroutine is restarted
 * each time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinnerLoader : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(Rotate());
    }
    
    IEnumerator Rotate()
    {
        while (true)
        {
            transform.Rotate(Vector3.back, 30);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
