/*
 * Spawns the main character from GameData into the scene and equips clothing and weapons on it. It
 * keeps one spawned Human together with loastPos and loastRot. With no Human, equipping edits the
 * character's ClosedOnHuman slots directly, breaking conflicting slots before carrying the new
 * item. With a live Human, it breaks and destroys conflicting HoldInteractions and either spawns
 * the weapon into a hand or changes slot data and calls Reload. LoadCharOnScene must run before
 * the scene path can be used. The public ClothObject puts each purchased Fist weapon through
 * itself when both hands are empty.
 */
using DZ_RPG_Engine;
using UnityEngine;
using TPC_Controller.DZInteractiveObject;
using AdapterRPGtoTPC;
using ClothArmor = DZ_RPG_Engine.ClothArmor;

public class StaticCharacterCustomizator
{
    /// <summary>
    /// Stays null until LoadCharOnScene spawns the character; the ClothObject overloads use null to
    /// choose the data-only path.
    /// </summary>
    static Human _human;
    /// <summary>
    /// Stored so that Reload can call LoadCharOnScene again with the same pose.
    /// </summary>
    static Vector3 loastPos;
    static Quaternion loastRot;
    /// <summary>
    /// If a live Human exists, it rebinds the adapter's HumanRpgObject to the current MainCharacter
    /// instead of spawning again. Otherwise it writes the pose into MainCharacter and spawns it;
    /// the "as Human" cast leaves _human null if the result is not a Human.
    /// </summary>
    public static void LoadCharOnScene(Vector3 position, Quaternion rotation)
    {
        loastPos = position;
        loastRot = rotation;

        if (_human != null && _human.ObjTransform != null)
        {
            _human.ObjTransform.GetComponent<HumanAdapter>().HumanRpgObject = GameData.GetGameData().MainCharacter;
        }
        else
        {
            GameData.GetGameData().MainCharacter.Position = position;
            GameData.GetGameData().MainCharacter.Orientation = rotation;
            _human = SpawnerRPGObjects.Spawn(GameData.GetGameData().MainCharacter) as Human;
        }
    }

    /// <summary>
    /// Data path: finds the first Body slot. The same cloth returns with no change; a different one
    /// is broken and the loop stops there. The new cloth is then carried on Body. Every branch of
    /// this overload returns true.
    /// </summary>
    static bool ClothObject(ClothArmor cloth)
    {
        if (_human == null)
        {
            foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects)
            {
                if (item.UsedClosingType == CarringType.Body)
                {
                    if ((item.CarredRPGGameObject as ClothArmor) == cloth)
                    {
                        return true;
                    }
                    else
                    {
                        GameData.GetGameData().MainCharacter.ClosedOnHuman.Breake(item.CarredRPGGameObject);
                    }
                    break;
                }
            }
            GameData.GetGameData().MainCharacter.ClosedOnHuman.TryCarryObject(CarringType.Body, cloth);
            // With _human null, Reload returns straight away, so only the data changes here.
            Reload();
            return true;
        }
        else
        {
            // Scene path: if a held object maps to a ClothArmor with the same Appearance, only its
            // transform-to-object mapping is switched to the new cloth, with no despawn or
            // respawn.
            foreach (var item in _human.ActiveInteractions)
            {
                if (item as HoldInteraction != null)
                {
                    var ho = item as HoldInteraction;
                    var clothPast = RPGGOTransformsManager.GetRPGGO(ho.SubmissiveObject.ObjTransform) as ClothArmor;
                    if (clothPast != null)
                    {
                        if (clothPast.Appearance == cloth.Appearance)
                        {
                            RPGGOTransformsManager.Add(ho.SubmissiveObject.ObjTransform, cloth);
                            return true;
                        }
                    }
                }
            }
            // Otherwise everything held onBody is removed, the cloth is carried in data, and
            // Reload rebinds the spawned Human to the updated MainCharacter.
            DestroyBlockedClosedObject(TakingTypes.onBody);
            GameData.GetGameData().MainCharacter.ClosedOnHuman.TryCarryObject(CarringType.Body, cloth);
            Reload();
            return true;
        }
    }

    /// <summary>
    /// Works in two phases: live interactions first, then slot data. A held item is removed if it
    /// has the same taking type, or if the left hand conflicts with the right hand or both hands,
    /// in either direction.
    /// </summary>
    static void DestroyBlockedClosedObject(TakingTypes takeType)
    {
        foreach (var item in _human.ActiveInteractions)
        {
            if (item as HoldInteraction != null)
            {
                var holdInteraction = item as HoldInteraction;
                if (takeType == holdInteraction.TakingType)
                {
                    item.Break();
                    GameObject.Destroy(item.SubmissiveObject.ObjTransform.gameObject);
                }
                else
                {
                    if (takeType == TakingTypes.inLeftHand)
                    {
                        if (holdInteraction.TakingType == TakingTypes.inRightHand || holdInteraction.TakingType == TakingTypes.inBothHands)
                        {
                            item.Break();
                            GameObject.Destroy(item.SubmissiveObject.ObjTransform.gameObject);
                            continue;
                        }
                    }
                    if (holdInteraction.TakingType == TakingTypes.inLeftHand)
                    {
                        if (takeType == TakingTypes.inRightHand || takeType == TakingTypes.inBothHands)
                        {
                            item.Break();
                            GameObject.Destroy(item.SubmissiveObject.ObjTransform.gameObject);
                            continue;
                        }
                    }
                }
            }
        }
        
        CarringType carringType = CarringType.RightHand;
        // The direct enum cast relies on TakingTypes and CarringType sharing numeric values for
        // matching slots; the RightHand value set above is always overwritten.
        carringType = (CarringType)takeType;
        bool stop = false;

        // After each Breake the pass restarts from the beginning, because the collection has
        // changed. The loop ends when a full pass breaks nothing.
        while (!stop)
        {
            stop = true;
            foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects)
            {
                if (item.UsedClosingType == carringType)
                {
                    GameData.GetGameData().MainCharacter.ClosedOnHuman.Breake(item.CarredRPGGameObject);
                    stop = false;
                    break;
                }
                if (item.UsedClosingType == CarringType.LeftHand)
                {
                    if (carringType == CarringType.RightHand || carringType == CarringType.TwoHandCarring)
                    {
                        GameData.GetGameData().MainCharacter.ClosedOnHuman.Breake(item.CarredRPGGameObject);
                        stop = false;
                        break;
                    }
                }
                if (carringType == CarringType.LeftHand)
                {
                    if (item.UsedClosingType == CarringType.RightHand || item.UsedClosingType == CarringType.TwoHandCarring)
                    {
                        GameData.GetGameData().MainCharacter.ClosedOnHuman.Breake(item.CarredRPGGameObject);
                        stop = false;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// After GameData.Unload, the spawned character is rebound to whatever MainCharacter
    /// GetGameData now returns, if an adapter exists.
    /// </summary>
    public static void Unload()
    {
        GameData.Unload();
        if(_human!=null && _human.ObjTransform != null && _human.ObjTransform.GetComponent<HumanAdapter>() != null)
        {
            _human.ObjTransform.GetComponent<HumanAdapter>().HumanRpgObject = GameData.GetGameData().MainCharacter;
        }
    }

    /// <summary>
    /// Returns the first object carried in that slot, or null if the slot is empty.
    /// </summary>
    public static RPGGameObject HasObjectIn(CarringType carringType)
    {
        foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects)
        {
            if (item.UsedClosingType == carringType)
            {
                return item.CarredRPGGameObject;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Weapon is tested before ClothArmor. Afterwards, if neither hand holds anything in slot data,
    /// each purchased Fist weapon is passed back through this method.
    /// </summary>
    public static void ClothObject(RPGGameObject rpgObject)
    {
        if(rpgObject as Weapon != null)
        {
            ClothObject(rpgObject as Weapon);
        }else if (rpgObject as ClothArmor != null)
        {
            ClothObject(rpgObject as ClothArmor);
        }

        if(HasObjectIn(CarringType.RightHand) == null && HasObjectIn(CarringType.LeftHand) == null)
        {
            foreach (var item in GameData.GetGameData().GetPurchasedItems())
            {
                if (item as Weapon != null && (item as Weapon).Weapon_Type == WeaponType.Fist)
                    ClothObject(item);
            }
        }
    }

    public static void Save()
    {
        GameData.GetGameData().Save();
    }

    /// <summary>
    /// Data path: BothHand maps to TwoHandCarring, Shield to LeftHand, and any other type to
    /// RightHand. The loop then breaks items in the same slot, any LeftHand item, and, for shields,
    /// RightHand and TwoHandCarring items. For example, equipping a sword also removes a shield
    /// carried in LeftHand.
    /// </summary>
    static bool ClothObject(Weapon weapon)
    {
        if (_human == null)
        {
            CarringType carringType = CarringType.RightHand;
            switch (weapon.Weapon_Type)
            {
                case WeaponType.BothHand:
                    carringType = CarringType.TwoHandCarring;
                    break;
                case WeaponType.Shield:
                    carringType = CarringType.LeftHand;
                    break;
                default:
                    break;
            }
            bool stop = false;
            while (!stop)
            {
                stop = true;
                foreach (var item in GameData.GetGameData().MainCharacter.ClosedOnHuman.AllCarringObjects)
                {
                    if (item.UsedClosingType == carringType)
                    {
                        GameData.GetGameData().MainCharacter.ClosedOnHuman.Breake(item.CarredRPGGameObject);
                        stop = false;
                        break;
                    }
                    if(item.UsedClosingType == CarringType.LeftHand)
                    {
                        GameData.GetGameData().MainCharacter.ClosedOnHuman.Breake(item.CarredRPGGameObject);
                        stop = false;
                        break;
                    }
                    if (carringType == CarringType.LeftHand)
                    {
                        if(item.UsedClosingType == CarringType.RightHand)
                        {
                            GameData.GetGameData().MainCharacter.ClosedOnHuman.Breake(item.CarredRPGGameObject);
                            stop = false;
                            break;
                        }
                        if (item.UsedClosingType == CarringType.TwoHandCarring)
                        {
                            GameData.GetGameData().MainCharacter.ClosedOnHuman.Breake(item.CarredRPGGameObject);
                            stop = false;
                            break;
                        }
                    }
                }
            }
            
            
            GameData.GetGameData().MainCharacter.ClosedOnHuman.TryCarryObject(carringType, weapon);
            Reload();
            return true;
        }
        else
        {
            // Scene path: the same type mapping in TakingTypes. After conflicts are cleared, the
            // weapon is spawned at the Human's position and its take interaction is started, so
            // hand data is not edited here.
            TakingTypes takingType = TakingTypes.inRightHand;
            switch (weapon.Weapon_Type)
            {
                case WeaponType.BothHand:
                    takingType = TakingTypes.inBothHands;
                    break;
                case WeaponType.Shield:
                    takingType = TakingTypes.inLeftHand;
                    break;
                default:
                    break;
            }
            DestroyBlockedClosedObject(takingType);
            MeleeWeapon item = SpawnerRPGObjects.Spawn(weapon) as MeleeWeapon;
            item.ObjTransform.position = _human.ObjTransform.position;
            item.StartTakeInteraction(_human, takingType, true);
            return true;
        }
    }

    /// <summary>
    /// Acts only when a live Human exists; it reapplies MainCharacter through LoadCharOnScene at
    /// the stored pose.
    /// </summary>
    private static void Reload()
    {
        if (_human == null || _human.ObjTransform == null)
            return;
        LoadCharOnScene(loastPos, loastRot);
    }
}
