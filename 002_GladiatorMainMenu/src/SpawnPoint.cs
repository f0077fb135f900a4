/*
 * At Start, spawns a configured number of random humans around this point and assigns them its
 * fraction. Spawn also accepts a prepared character. It sets the fraction, a random nearby
 * position and this rotation, usually adds a random body armor, then spawns the character and
 * slightly varies its scale.
 */
using UnityEngine;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;

public class SpawnPoint : MonoBehaviour {

    [SerializeField]
    private bool _controlledByUser;

    [SerializeField]
    private int _fraction = 1;

    [SerializeField]
    private int _count = 2;

    public int Fraction
    {
        get { return _fraction; }
    }

    // Use this for initialization
    void Start () {
        for (int i = 0; i < _count; i++)
        {
            // The integer Random.Range excludes its maximum, so this argument is 0..4.
            Spawn(new HumanCharacter(transform.position, transform.rotation, Random.Range(0, 5), 10, 80));
        }
    }

    public void Spawn(HumanCharacter humanData)
    {
        humanData.FractionMask = _fraction;
        // The integer range again excludes 3, so the offsets are -3..2 on both x and z.
        humanData.Position = transform.position + new Vector3(Random.Range(-3, 3), 0, Random.Range(-3, 3));
        humanData.Orientation = transform.rotation;
        // About 90% of spawns get armor. Fraction 2 shifts the armor index by 3.
        if (Random.value > 0.1f)
        {
            int serialIndex = 0;
            if (humanData.FractionMask == 2)
                serialIndex = 3;

            // Each branch draws a new random value, so the three armors come out at about 34%, 44%
            // and 22%.
            if (Random.value > 0.66f)
                humanData.ClosedOnHuman.TryCarryObject(CarringType.Body, new ClothArmor(Vector3.zero, new Quaternion(), 0.5f, 1 + serialIndex, 5));
            else if (Random.value > 0.33f)
                humanData.ClosedOnHuman.TryCarryObject(CarringType.Body, new ClothArmor(Vector3.zero, new Quaternion(), 0.3f, 0 + serialIndex, 5));
            else
                humanData.ClosedOnHuman.TryCarryObject(CarringType.Body, new ClothArmor(Vector3.zero, new Quaternion(), 0.7f, 2 + serialIndex, 5));
        }
        // The scale is applied to the parent of the spawned transform, chosen between 0.95 and
        // 1.05.
        SpawnerRPGObjects.Spawn(humanData).ObjTransform.parent.localScale = Vector3.one * Random.Range(0.95f, 1.05f);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
