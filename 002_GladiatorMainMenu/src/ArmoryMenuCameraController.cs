/*
 * Keeps a static handle to an instance and offers one public method per armory view; each method
 * snaps the camera's position and rotation to a serialized anchor transform.
 */
using UnityEngine;

/// <summary>
/// Moves the menu camera to the point that shows what the armory is looking at
/// </summary>
public class ArmoryMenuCameraController : MonoBehaviour
{
    public static ArmoryMenuCameraController Instance { get; private set; }

    [SerializeField]
    private Transform _startPoint;
    [SerializeField]
    private Transform _armorPoint;
    [SerializeField]
    private Transform _oneHandWeaponPoint;
    [SerializeField]
    private Transform _twoHandWeaponPoint;
    [SerializeField]
    private Transform _shieldPoint;
    [SerializeField]
    private Transform _charStatPoint;

    private void Awake()
    {
        // Each Awake overwrites Instance, so if there are several, the last one awakened wins;
        // nothing clears it on destroy.
        Instance = this;
    }

    private void MoveTo(Transform point)
    {
        // Moves at once with no interpolation; an unassigned anchor throws here.
        transform.SetPositionAndRotation(point.position, point.rotation);
    }

    public void OnStartCamera() { MoveTo(_startPoint); }

    public void OnArmorCamera() { MoveTo(_armorPoint); }

    public void OnOneHandWeaponCamera() { MoveTo(_oneHandWeaponPoint); }

    public void OnTwoHandWeaponCamera() { MoveTo(_twoHandWeaponPoint); }

    public void OnShieldCamera() { MoveTo(_shieldPoint); }

    public void OnCharStatMenu() { MoveTo(_charStatPoint); }
}
