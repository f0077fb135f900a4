/*
 * Moves the camera on X and Z toward the player's position plus an offset each frame, leaving its
 * height unchanged.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    public float offsetX = -5f;
    public float offsetZ;

    public float maximumDistance = 2f;
    public float playerVelocity = 10f;

    private float movementX;
    private float movementZ;

    // Update is called once per frame    
    void Update()    
    {        
        // Speed is proportional to the remaining gap, so the camera eases in. A gap of 4 with
        // maximumDistance 2 and playerVelocity 10 moves it at 20 units per second at that moment.
        movementX = (player.transform.position.x + offsetX - transform.position.x)/maximumDistance;        
        movementZ = (player.transform.position.z + offsetZ - transform.position.z)/maximumDistance;       
        transform.position += new Vector3(movementX * playerVelocity * Time.deltaTime, 0, movementZ * playerVelocity * Time.deltaTime);        
    }
}
