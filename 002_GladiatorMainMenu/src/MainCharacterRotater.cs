/*
 * Lets the player turn the main character around the vertical axis by dragging horizontally. When
 * not dragging, it eases the character back toward identity rotation. The character transform is
 * looked up lazily because the player human may not exist yet when Update starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TPC_Controller;

public class MainCharacterRotater : MonoBehaviour
{
    public RectTransform AreaForPointDown;
    public float RotationSpeed = 0.2f;
    public float AutoRotationSpeed = 3f;
    private Transform _character;
    private bool _mouseDown = false;
	private float _lastMouseX = 0;
	
    void Update()
    {
        if (_character == null)
        {
            // Retries every frame until the player human exists. The frame in which it is found
            // does no rotation.
            if (TPCStaticActionListner.TPCHuman != null)
                _character = TPCStaticActionListner.TPCHuman.ObjTransform;
            return;
        }

        if(_mouseDown == true)
        {
			float deltaMouseX = (Input.mousePosition.x - _lastMouseX);
			
			// Rotate takes degrees, so 50 pixels of movement at speed 0.2 turns 10 degrees.
			_character.Rotate(Vector3.up, -deltaMouseX * RotationSpeed);
            _lastMouseX = Input.mousePosition.x;
			
			
            if(Input.GetMouseButtonUp(0))
            {
                _mouseDown = false;
            }
        }
        else
        {
            if(AutoRotationSpeed > 0)
            {
                // Each frame covers a fraction of the remaining angle, so the rotation approaches
                // identity without exactly reaching it. A speed of zero or less turns this off.
                _character.rotation = Quaternion.Slerp(_character.rotation, Quaternion.identity, Time.deltaTime * AutoRotationSpeed);
            }

            // A drag starts only when the press is not over UI and, if an area is set, falls
            // inside that area.
            if (Input.GetMouseButtonDown(0) && !(EventSystem.current.IsPointerOverGameObject())) 
            {
                if (AreaForPointDown != null)
                {
                    if (!RectTransformUtility.RectangleContainsScreenPoint(AreaForPointDown, new Vector2(Input.mousePosition.x, Input.mousePosition.y)))
                        return;
                }
				
                _mouseDown = true;
                _lastMouseX = Input.mousePosition.x;
            }
        }
    }
}
