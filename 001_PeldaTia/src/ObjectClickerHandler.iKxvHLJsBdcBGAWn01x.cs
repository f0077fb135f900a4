using UnityEngine;

public class ObjectClickerHandler : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnMouseDown()
    {
        Debug.Log("sdlkfklsdnfklndgkl");
    }

    void OnMouseUp()
    {
    }
}
