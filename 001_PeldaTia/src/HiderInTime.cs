using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns off this object's skinned renderer and clears WeaponHide.turned a given number of seconds
/// after hide is called; restore cancels a pending hide and sets turned back to true.
/// </summary>
public class HiderInTime : MonoBehaviour
{
    private IEnumerator ExecuteAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        this.GetComponent<WeaponHide>().turned = false;
        this.GetComponent<SkinnedMeshRenderer>().enabled=false;
    }

    public void hide(float t){
        Debug.Log("hide");
        StartCoroutine(ExecuteAfterTime(t));
    }

    public void restore(){
        StopAllCoroutines();
        this.GetComponent<WeaponHide>().turned = true;
    }

}
