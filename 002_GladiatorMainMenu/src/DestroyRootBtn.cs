/*
 * Releasing a pointer on this object destroys its entire root hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DestroyRootBtn : MonoBehaviour ,  IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
		Destroy(transform.root.gameObject);
    }
}
