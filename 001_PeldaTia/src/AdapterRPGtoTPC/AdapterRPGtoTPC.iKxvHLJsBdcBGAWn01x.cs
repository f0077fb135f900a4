/*
 * Turns RPG-engine data objects into Unity scene objects. Spawn tests the runtime type, and for
 * characters the unit type, then hands off to a builder for people, beasts, weapons or cloth
 * armor. Each builder places its result at the data's Position and Orientation and returns the
 * wrapping InteractiveObject. For people, weapons and cloth, a ProfileId below 1 takes the look
 * from Appearance, while a positive id goes through EntityProfilesDb. Characters get a
 * HumanAdapter holding the RPG data and items get an RPGGOContainer, which links each scene object
 * back to its data. WeaponCreatorPoint is a scene marker that picks a weapon at Start and passes
 * it to Spawn.
 */
using DZ_RPG_Engine;
using System;
using UnityEngine;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using PeldaTia.Framework.Data.Profiles.Items;

namespace AdapterRPGtoTPC
{
    /// <summary>
    /// Holds only static members and keeps no state, so each Spawn call builds a fresh scene object
    /// and nothing is remembered between calls.
    /// </summary>
    public class SpawnerRPGObjects
    {
        /// <summary>
        /// Dispatches on the runtime type and runs the checks in order, so a HumanCharacter with a
        /// Human or Beast unit type never reaches the Weapon or ClothArmor tests.
        /// </summary>
        public static InteractiveObject Spawn(RPGGameObject rpgGameObject)
        {
            if (rpgGameObject is HumanCharacter)
            {
                // A HumanCharacter whose UnitType is neither Human nor Beast is not built here and
                // falls through to the item tests below.
                if ((rpgGameObject as HumanCharacter).UnitType == UnitType.Human)
                {
                    return SpawnHuman(rpgGameObject as HumanCharacter);
                }
                else if ((rpgGameObject as HumanCharacter).UnitType == UnitType.Beast)
                {
                    return SpawnBeast(rpgGameObject as HumanCharacter);
                }
            }
            if (rpgGameObject is Weapon)
            {
                return SpawnWeapon(rpgGameObject as Weapon);
            }

            if (rpgGameObject is DZ_RPG_Engine.ClothArmor)
            {
                return SpawnCloth(rpgGameObject as DZ_RPG_Engine.ClothArmor);
            }

            // Null is the result for any object that no branch handles, such as a HumanCharacter
            // of another unit type.
            return null;
        }

        /// <summary>
        /// Builds cloth armor without a prefab: an empty GameObject named ClothArmor, whose
        /// transform is handed to the TPC-side ClothArmor constructor together with ArmorPower.
        /// </summary>
        private static InteractiveObject SpawnCloth(DZ_RPG_Engine.ClothArmor clothData)
        {

            GameObject clothGo = new GameObject("ClothArmor");
            Transform clothTransform = clothGo.transform;
            clothTransform.position = clothData.Position;
            clothTransform.rotation = clothData.Orientation;
            TPC_Controller.DZInteractiveObject.ClothArmor clothObj = null;
            // A ProfileId of 0 or below means no profile: Appearance is passed and -1 stands in
            // the profile slot. Otherwise the appearance is passed as 0 and the profile id is
            // passed instead.
            if (clothData.ProfileId < 1)
            {
                clothObj = new TPC_Controller.DZInteractiveObject.ClothArmor(
                   clothData.Appearance,
                   clothData.ArmorPower,
                   clothTransform,
                   -1);
            }
            else
            {
                clothObj = new TPC_Controller.DZInteractiveObject.ClothArmor(
                   0,
                   clothData.ArmorPower,
                   clothTransform,
                   clothData.ProfileId);
            }


            // InteractiveObjectDestroyer gets the interactive wrapper and RPGGOContainer gets the
            // source data, so the GameObject is tied to both sides.
            clothTransform.gameObject.AddComponent<InteractiveObjectDestroyer>().IntrObject = clothObj;
            clothTransform.gameObject.AddComponent<RPGGOContainer>().RpgGameObject = clothData;

            return clothObj;
        }
        /// <summary>
        /// Builds a person from either the built-in body list or a profile prefab. Both branches
        /// then rescale non-player bodies, initialise the controller, attach a HumanAdapter and
        /// fill in AILevelMask. For the player they also tag the head and move the camera.
        /// </summary>
        private static InteractiveObject SpawnHuman(HumanCharacter humanData)
        {
            if (humanData.ProfileId < 1)
            {
                // Appearance indexes TPCComponentsAsset.Bodys directly, so it must be a valid
                // index into that list.
                Transform heroTransform = CharacterBuilderStatic.Creat(TPCComponentsAsset.Instance.Bodys[humanData.Appearance]);
                heroTransform.position = humanData.Position;
                heroTransform.rotation = humanData.Orientation;
                // Only non-player characters are resized by their stats; the player's body keeps
                // the prefab proportions.
                if (!humanData.ControlledByPlayer)
                {
                    // A stat of 10 gives scale 1. MaxHealth 20 gives 2^0.1 ≈ 1.07 for the whole
                    // body, and MaxSterngth 20 gives the same chest scale. Results are clamped to
                    // 0.9–1.3 for the body and 0.9–1.1 for the chest.
                    heroTransform.localScale = Vector3.one * Mathf.Clamp(Mathf.Pow(humanData.MaxHealth / 10f, 0.1f), 0.9f, 1.3f);
                    heroTransform.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.Chest).localScale = Vector3.one * Mathf.Clamp(Mathf.Pow(humanData.MaxSterngth / 10f, 0.1f), 0.9f, 1.1f);
                    // Thighs are widened on x and z but not lengthened. MaxEndurence 20 gives
                    // 2^0.18 ≈ 1.13, clamped to 0.9–1.3.
                    float wideScale = Mathf.Clamp(Mathf.Pow(humanData.MaxEndurence / 10f, 0.18f), 0.9f, 1.3f);
                    heroTransform.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.LeftUpperLeg).localScale = new Vector3(wideScale, 1, wideScale);
                    heroTransform.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.RightUpperLeg).localScale = new Vector3(wideScale, 1, wideScale);
                }

				
                heroTransform.GetComponentInChildren<TPCController>().Init();
                // The adapter goes on the GameObject that carries the Animator, not on the root
                // transform returned by the builder.
                HumanAdapter humanAdapter = heroTransform.GetComponentInChildren<Animator>().transform.gameObject.AddComponent<HumanAdapter>();
                humanAdapter.HumanRpgObject = humanData;
                // A negative mask counts as unset and is derived from MaxSterngth: above 10 adds 1
                // and 8, above 11 adds 4, above 14 adds 2. So strength 10 gives 0, 11 gives 9, 12
                // gives 13 and 15 gives 15. A mask of 0 or more is left as it is.
                if (humanAdapter.HumanRpgObject.AILevelMask < 0)
                {
                    humanAdapter.HumanRpgObject.AILevelMask = 0;
                    if (humanAdapter.HumanRpgObject.MaxSterngth > 10)
                    {
                        humanAdapter.HumanRpgObject.AILevelMask++;
                        humanAdapter.HumanRpgObject.AILevelMask += 8;
                    }
                    if (humanAdapter.HumanRpgObject.MaxSterngth > 11)
                    {
                        humanAdapter.HumanRpgObject.AILevelMask += 4;
                    }
                    if (humanAdapter.HumanRpgObject.MaxSterngth > 14)
                    {
                        humanAdapter.HumanRpgObject.AILevelMask += 2;
                    }

                }
                // The returned object is the one resolved for the TPCController's transform, which
                // need not be heroTransform itself.
                InteractiveObject intrObj = InteractiveObject.Get(heroTransform.GetComponentInChildren<TPCController>().transform);
                if (humanData.ControlledByPlayer)
                {
                    // Walks every transform under the parent of the interactive object's
                    // transform. It tags only the first one named mixamorig:Head that has a
                    // Rigidbody; if none matches, nothing is tagged.
                    foreach (Transform t in intrObj.ObjTransform.parent.GetComponentsInChildren<Transform>())
                    {
                        if (t.name == "mixamorig:Head" && t.GetComponent<Rigidbody>() != null)
                        {
                            t.gameObject.tag = "Player";
                            break;
                        }
                    }
                    // The root of the main camera's hierarchy snaps to the spawn pose. With no
                    // camera tagged MainCamera, this step is skipped.
                    if (Camera.main != null)
                    {
                        Camera.main.transform.root.position = humanData.Position;
                        Camera.main.transform.root.rotation = humanData.Orientation;
                    }
                }

                return intrObj;
            }
            else
            {
                // Profile branch: the profile must be a CharacterProfile whose prefab has a
                // SkinnedMeshRenderer, since both are used directly.
                CharacterProfile chProf = EntityProfilesDb.GetProfile(humanData.ProfileId) as CharacterProfile;
                Transform heroTransform = CharacterBuilderStatic.Creat(chProf.GetPrefab().GetComponent<SkinnedMeshRenderer>());
                heroTransform.position = humanData.Position;
                heroTransform.rotation = humanData.Orientation;
                if (!humanData.ControlledByPlayer)
                {
                    // Uses the same scaling formulas as above, but reads Health, Strength and
                    // Endurance from the profile's CharacterModel rather than from humanData.
                    heroTransform.localScale = Vector3.one * Mathf.Clamp(Mathf.Pow(chProf.CharacterModel.Health / 10f, 0.1f), 0.9f, 1.3f);
                    heroTransform.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.Chest).localScale = Vector3.one * Mathf.Clamp(Mathf.Pow(chProf.CharacterModel.Strength / 10f, 0.1f), 0.9f, 1.1f);
                    float wideScale = Mathf.Clamp(Mathf.Pow(chProf.CharacterModel.Endurance / 10f, 0.18f), 0.9f, 1.3f);
                    heroTransform.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.LeftUpperLeg).localScale = new Vector3(wideScale, 1, wideScale);
                    heroTransform.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.RightUpperLeg).localScale = new Vector3(wideScale, 1, wideScale);
                }

				
                heroTransform.GetComponentInChildren<TPCController>().Init();
                HumanAdapter humanAdapter = heroTransform.GetComponentInChildren<Animator>().transform.gameObject.AddComponent<HumanAdapter>();
                humanAdapter.HumanRpgObject = humanData;
                // The mask is still derived from humanData.MaxSterngth here, not from the
                // profile's Strength.
                if (humanAdapter.HumanRpgObject.AILevelMask < 0)
                {
                    humanAdapter.HumanRpgObject.AILevelMask = 0;
                    if (humanAdapter.HumanRpgObject.MaxSterngth > 10)
                    {
                        humanAdapter.HumanRpgObject.AILevelMask++;
                        humanAdapter.HumanRpgObject.AILevelMask += 8;
                    }
                    if (humanAdapter.HumanRpgObject.MaxSterngth > 11)
                    {
                        humanAdapter.HumanRpgObject.AILevelMask += 4;
                    }
                    if (humanAdapter.HumanRpgObject.MaxSterngth > 14)
                    {
                        humanAdapter.HumanRpgObject.AILevelMask += 2;
                    }
                    
                }
                InteractiveObject intrObj = InteractiveObject.Get(heroTransform.GetComponentInChildren<TPCController>().transform);
                if (humanData.ControlledByPlayer)
                {
                    foreach (Transform t in intrObj.ObjTransform.parent.GetComponentsInChildren<Transform>())
                    {
                        if (t.name == "mixamorig:Head" && t.GetComponent<Rigidbody>() != null)
                        {
                            t.gameObject.tag = "Player";
                            break;
                        }
                    }
                    if (Camera.main != null)
                    {
                        Camera.main.transform.root.position = humanData.Position;
                        Camera.main.transform.root.rotation = humanData.Orientation;
                    }
                }

                return intrObj;
            }
        }

        /// <summary>
        /// Beasts always come from a profile and are built through CreateBeast. Unlike people they
        /// are never rescaled, but controller setup, adapter, mask and player handling follow the
        /// same steps.
        /// </summary>
        private static InteractiveObject SpawnBeast(HumanCharacter humanData)
        {
            if (humanData.ProfileId < 1)
            {
                // A ProfileId of 0 or below stops the spawn with an exception before anything is
                // created.
                throw new ArgumentNullException("The argument ProfileId is invalid");
            }
            CharacterProfile chProf = EntityProfilesDb.GetProfile(humanData.ProfileId) as CharacterProfile;
            Transform heroTransform = CharacterBuilderStatic.CreateBeast(chProf.GetPrefab().GetComponent<SkinnedMeshRenderer>());
            heroTransform.position = humanData.Position;
            heroTransform.rotation = humanData.Orientation;
			
            heroTransform.GetComponentInChildren<TPCController>().Init();
            HumanAdapter humanAdapter = heroTransform.GetComponentInChildren<Animator>().transform.gameObject.AddComponent<HumanAdapter>();
            humanAdapter.HumanRpgObject = humanData;
            if (humanAdapter.HumanRpgObject.AILevelMask < 0)
            {
                humanAdapter.HumanRpgObject.AILevelMask = 0;
                if (humanAdapter.HumanRpgObject.MaxSterngth > 10)
                {
                    humanAdapter.HumanRpgObject.AILevelMask++;
                    humanAdapter.HumanRpgObject.AILevelMask += 8;
                }
                if (humanAdapter.HumanRpgObject.MaxSterngth > 11)
                {
                    humanAdapter.HumanRpgObject.AILevelMask += 4;
                }
                if (humanAdapter.HumanRpgObject.MaxSterngth > 14)
                {
                    humanAdapter.HumanRpgObject.AILevelMask += 2;
                }

            }
            InteractiveObject intrObj = InteractiveObject.Get(heroTransform.GetComponentInChildren<TPCController>().transform);
            if (humanData.ControlledByPlayer)
            {
                foreach (Transform t in intrObj.ObjTransform.parent.GetComponentsInChildren<Transform>())
                {
                    if (t.name == "mixamorig:Head" && t.GetComponent<Rigidbody>() != null)
                    {
                        t.gameObject.tag = "Player";
                        break;
                    }
                }
                if (Camera.main != null)
                {
                    Camera.main.transform.root.position = humanData.Position;
                    Camera.main.transform.root.rotation = humanData.Orientation;
                }
            }

            return intrObj;

        }


        /// <summary>
        /// Picks a prefab by weapon type and instantiates it at the data's pose. It then sets the
        /// prefab's interactive object to a MeleeWeapon whose stats come from the data's Length and
        /// Mass.
        /// </summary>
        private static InteractiveObject SpawnWeapon(Weapon weaponData)
        {
            Transform weapon = null;
            Transform weaponObj = null;
            // These defaults apply to any weapon type without a case below; the angle becomes 90
            // only for shields.
            float deffHandAngle = 40;
            float weaponWeight = 2f;
            // One-hand, spear, bow and fist share the one-hand list and weight 1.5. Two-hand uses
            // its own list with the same weight. Shields use the shield list and take their weight
            // from Mass.
            switch (weaponData.Weapon_Type)
            {
                case WeaponType.oneHand:
                case WeaponType.Spear:
                case WeaponType.Bow:
                case WeaponType.Fist:
                    if (weaponData.ProfileId < 1)
                    {
                        weaponObj = TPCComponentsAsset.Instance.OneHandMeeleWeapons[weaponData.Appearance];
                    }
                    else
                    {
                        weaponObj = (EntityProfilesDb.GetProfile(weaponData.ProfileId) as EntityProfileInGame).GetPrefab().transform;
                    }
                    weaponWeight = 1.5f;
                    break;
                case WeaponType.twoHand:
                    if (weaponData.ProfileId < 1)
                    {
                        weaponObj = TPCComponentsAsset.Instance.TwoHandMeeleWeapons[weaponData.Appearance];
                    }
                    else
                    {
                        weaponObj = (EntityProfilesDb.GetProfile(weaponData.ProfileId) as EntityProfileInGame).GetPrefab().transform;
                    }
                    weaponWeight = 1.5f;
                    break;
                case WeaponType.shield:
                    if (weaponData.ProfileId < 1)
                    {
                        weaponObj = TPCComponentsAsset.Instance.Shields[weaponData.Appearance];
                    }
                    else
                    {
                        weaponObj = (EntityProfilesDb.GetProfile(weaponData.ProfileId) as EntityProfileInGame).GetPrefab().transform;
                    }
                    weaponWeight = weaponData.Mass;
                    deffHandAngle = 90;
                    break;
            }

            // The prefab must already carry an InteractiveObjectDestroyer, because the next
            // statement fetches that component rather than adding one.
            weapon = UnityEngine.GameObject.Instantiate(weaponObj, weaponData.Position, weaponData.Orientation);

            // Attack distance depends on Length only, power on Length and Mass, and duration and
            // delay on Mass only.
            weapon.GetComponent<InteractiveObjectDestroyer>().IntrObject = new MeleeWeapon(
                                     MathFunctions.WeaponAttackDistance(weaponData.Length),
                                     MathFunctions.WeaponAttackPower(weaponData.Length, weaponData.Mass),
                                     MathFunctions.WeaponAttackDuration(weaponData.Mass),
                                     MathFunctions.WeaponAttackDelay(weaponData.Mass),
                                     deffHandAngle,
                                     weaponWeight,
                                     weapon,
                                     0f);
            weapon.gameObject.AddComponent<RPGGOContainer>().RpgGameObject = weaponData;
            // Random.Range with integers excludes its upper bound, so the suffix appended to the
            // instance name is 0 to 9999.
            weapon.gameObject.name = weapon.gameObject.name + UnityEngine.Random.Range(0, 10000).ToString();
            // Returns whatever InteractiveObject.Get resolves for the new weapon transform.
            return InteractiveObject.Get(weapon);
        }
    }

    /// <summary>
    /// Scene marker that spawns one weapon of the configured type at its own position and rotation
    /// when the scene starts.
    /// </summary>
    public class WeaponCreatorPoint : MonoBehaviour
    {
        [SerializeField]
        private WeaponType _type;

        [SerializeField]
        private int _numMin;

        [SerializeField]
        private int _numMax;

        private void Start()
        {
            // _numMin and _numMax are indexes into the weapons of _type. A spawn happens only if
            // that list is non-empty and longer than _numMin.
            int count = RPGObjectsAsset.Instance.GetWeaponsCount(_type);

            if (count > 0 && count > _numMin)
            {
                // An upper bound at or past the end is pulled back to the last index, then raised
                // to _numMin if needed. Example: count 5, min 1 and max 10 give max 4, so the
                // index falls between 1 and 4.
                if (count <= _numMax)
                {
                    _numMax = count-1;
                }
                if (_numMax < _numMin)
                {
                    _numMax = _numMin;
                }
                // The +1 makes _numMax inclusive, because the integer Range excludes its upper
                // bound.
                var weapon = RPGObjectsAsset.Instance.GetWeapon(UnityEngine.Random.Range(_numMin, _numMax + 1), _type);
                weapon.Position = transform.position;
                weapon.Orientation = transform.rotation;
                SpawnerRPGObjects.Spawn(weapon);
            }
        }

        /// <summary>
        /// Draws a one-unit yellow line along the marker's forward axis, showing the spawn facing
        /// in the editor.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, transform.position + transform.forward);
        }
    }
}
