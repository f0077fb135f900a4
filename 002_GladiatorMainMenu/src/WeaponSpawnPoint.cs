/*
 * Spawns one random weapon of the set type at this object's position and rotation, then turns on
 * its rigidbody and collider so it falls and collides. The weapon index lies between _numMin and
 * _numMax, clamped to the weapons available.
 */
using DZ_RPG_Engine;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

public class WeaponSpawnPoint : MonoBehaviour
{
	[SerializeField]
	private WeaponType _type;
	[SerializeField]
	private int _numMin;
	[SerializeField]
	private int _numMax;

	public void Spawn()
	{
		int weaponsCount = RPGObjectsAsset.Instance.GetWeaponsCount(_type);
		// Nothing spawns when no weapon of this type exists at or above _numMin.
		if (weaponsCount <= 0 || weaponsCount <= _numMin)
		{
			return;
		}

		// Clamps to the last index and writes it back to the field. Example: with 5 weapons, a
		// range of 1 to 8 becomes 1 to 4, and a range of 3 to 2 becomes 3 to 3.
		if (weaponsCount <= _numMax)
		{
			_numMax = weaponsCount - 1;
		}
		if (_numMax < _numMin)
		{
			_numMax = _numMin;
		}

		// Integer Random.Range excludes the upper bound, hence the +1.
		Weapon weaponRPG = RPGObjectsAsset.Instance.GetWeapon(Random.Range(_numMin, _numMax + 1), _type);
		weaponRPG.Position = transform.position;
		weaponRPG.Orientation = transform.rotation;

		InteractiveObject weaponTPC = AdapterRPGtoTPC.SpawnerRPGObjects.Spawn(weaponRPG);
		Rigidbody rigidbody = weaponTPC.ObjTransform.GetComponentInChildren<Rigidbody>();
		if (rigidbody != null)
		{
			rigidbody.isKinematic = false;
		}
		Collider collider = weaponTPC.ObjTransform.GetComponentInChildren<Collider>();
		if (collider != null)
		{
			collider.enabled = true;
		}
	}

	private void OnDrawGizmos()
	{
		// Shows the spawn facing in the editor as a one-unit yellow line.
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward);
	}
}
