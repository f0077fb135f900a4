/*
 * Keeps at most one helmet instance under the head container, placed at the pose of a reference
 * helmet that is hidden on Awake.
 */
using UnityEngine;

public class HelmetController : MonoBehaviour
{

    [SerializeField]
    private Transform originalHelmet;
    [SerializeField]
    private Transform headContainer;

    [SerializeField]
    private Transform currentHelmet;

    public Transform CurrentHelmet { get { return currentHelmet; } }


    void Awake()
    {

        originalHelmet.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any current helmet is destroyed first, and a null prefab leaves the head bare. The new
    /// helmet is parented to headContainer and then moved to originalHelmet's world position and
    /// rotation.
    /// </summary>
    public void SetCurrentHelmet(GameObject prefab)
    {
        if (currentHelmet != null)
        {
            Destroy(currentHelmet.gameObject);
            currentHelmet = null;
        }
        if (prefab != null)
        {
            currentHelmet = Instantiate(prefab, headContainer).transform;

            currentHelmet.SetPositionAndRotation(originalHelmet.position, originalHelmet.rotation);
        }

    }

}
