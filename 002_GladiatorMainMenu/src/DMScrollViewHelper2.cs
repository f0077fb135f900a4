/*
 * Exposes a ScrollRect and a scroll speed as inspector-set fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class DMScrollViewHelper2 : MonoBehaviour
{
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private float _scrollSpeed;

    private void Start()
    {
    }

    private void Update()
    {
	    
    }
}
