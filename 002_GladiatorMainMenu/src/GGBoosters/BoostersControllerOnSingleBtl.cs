/*
 * Applies bought boosters to the player during one battle. Booster choices arrive through the
 * static AttackMultiplier and BlockMultiplier, which BoostersWindow.GoToFightInvoke sets to 1.2
 * and 1.5. On Start the component removes itself if both are 1; otherwise it copies them into
 * instance fields and resets the statics so they affect only this battle. It then polls once a
 * second until the player's character exists. From then on it scales the power of the player's
 * current and future attack interactions and the multiplier of block interactions. It also adds a
 * block interaction if the player's best armor block is below 0.5.
 */
using DZ_RPG_Engine;
using UnityEngine;

namespace GGBoosters
{
    public class BoostersControllerOnSingleBtl : MonoBehaviour
    {

        /// <summary>
        /// Pending multiplier for the next battle; 1 means no boost.
        /// </summary>
        private static float _attackMultiplier = 1f;
        /// <summary>
        /// Multiplier in force for this battle, taken from the static by AcceptBoosters.
        /// </summary>
        private float _activeAttackMultiplier = 1f;

        private static float _blockMultiplier = 1f;
        private float _activeBlockMultiplier = 1f;

        private HumanCharacter _playerHum;

        public static float AttackMultiplier
        {
            get { return _attackMultiplier; }
            set { _attackMultiplier = value; }
        }

        public static float BlockMultiplier
        {
            get { return _blockMultiplier; }
            set { _blockMultiplier = value; }
        }

        // Use this for initialization
        void Start()
        {
            if (BoostersControllerOnSingleBtl.AttackMultiplier == 1 && BoostersControllerOnSingleBtl.BlockMultiplier == 1)
            {
                // Destroy(this) removes only this component, not its GameObject.
                Destroy(this);
                return;
            }
            AcceptBoosters();
            // First poll after 1 second, then every second. SearchPlayer cancels the polling once
            // it finds the player, so if the player never appears it keeps running.
            InvokeRepeating("SearchPlayer", 1, 1);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void SearchPlayer()
        {
            foreach (RPGGameObject go in AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG())
            {
                HumanCharacter hum = go as HumanCharacter;
                if (hum == null)
                    continue;

                if (hum.ControlledByPlayer)
                {
                    // Subscribing first and then walking the existing ActiveInteractions covers
                    // interactions that are already active as well as those started later.
                    _playerHum = hum;

                    (TPC_Controller.DZInteractiveObject.InteractiveObject.Get(
                        AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(_playerHum)) as
                        TPC_Controller.DZInteractiveObject.Human).OnAddActiveInteraction += OnAddInteraction;

                    foreach (TPC_Controller.DZInteractiveObject.Interaction inter in
                        TPC_Controller.DZInteractiveObject.InteractiveObject.Get(
                            AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(_playerHum)).ActiveInteractions)
                    {
                        OnAddInteraction(inter);
                    }

                    // Runs whether or not the block booster was bought.
                    AddArmorBlockIfNeed(
                        TPC_Controller.DZInteractiveObject.InteractiveObject.Get(
                            AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(_playerHum)) as
                            TPC_Controller.DZInteractiveObject.Human);

                    CancelInvoke("SearchPlayer");
                    break;
                }
            }
            return;
        }

        void AcceptBoosters()
        {
            // Resetting the statics right after copying them means a later battle starts without
            // boosters unless GoToFightInvoke sets them again.
            _activeAttackMultiplier = AttackMultiplier;
            _activeBlockMultiplier = BlockMultiplier;
            AttackMultiplier = 1f;
            BlockMultiplier = 1f;
        }

        void OnDestroy()
        {
            // Unsubscribes only when the player's character, transform and interactive object can
            // all still be found.
            if (_playerHum != null &&
                AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(_playerHum) != null &&
                TPC_Controller.DZInteractiveObject.InteractiveObject.Get(
                AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(_playerHum)) != null)
            {
                (TPC_Controller.DZInteractiveObject.InteractiveObject.Get(
                    AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(_playerHum)) as
                     TPC_Controller.DZInteractiveObject.Human).OnAddActiveInteraction -= OnAddInteraction;
            }
        }

        /// <summary>
        /// Multiplies rather than sets: with the attack boost, an attack interaction at
        /// PowerMultiplier 1.0 becomes 1.2. With no block boost, the block multiplier of 1 leaves
        /// blocks unchanged. Interactions of other kinds are ignored.
        /// </summary>
        void OnAddInteraction(TPC_Controller.DZInteractiveObject.Interaction interaction)
        {
            TPC_Controller.DZInteractiveObject.AttackInteraction atInterac = interaction as TPC_Controller.DZInteractiveObject.AttackInteraction;
            if (atInterac != null)
            {
                atInterac.PowerMultiplier *= _activeAttackMultiplier;
                return;
            }
            TPC_Controller.DZInteractiveObject.BlockInteraction blInter = interaction as TPC_Controller.DZInteractiveObject.BlockInteraction;

            if (blInter != null)
            {
                blInter.Multiplier *= _activeBlockMultiplier;
                return;
            }
        }

        /// <summary>
        /// Takes the strongest armor block among the player's active block interactions, BlockPower
        /// times Multiplier, skipping those without ClothArmor. If it is under 0.5, a new block
        /// interaction is started with armor power equal to the shortfall. For example, a best
        /// value of 0.2 adds armor of 0.3, and with no armored block it adds 0.5.
        /// </summary>
        void AddArmorBlockIfNeed(TPC_Controller.DZInteractiveObject.Human hum)
        {
            float tempBlock = 0;
            foreach (TPC_Controller.DZInteractiveObject.Interaction interaction in hum.ActiveInteractions)
            {
                TPC_Controller.DZInteractiveObject.BlockInteraction blockInteraction = interaction as TPC_Controller.DZInteractiveObject.BlockInteraction;
                if (blockInteraction == null)
                    continue;
                if (blockInteraction.ClothArmor == null)
                    continue;
                if (blockInteraction.ClothArmor.BlockPower * blockInteraction.Multiplier > tempBlock)
                    tempBlock = blockInteraction.ClothArmor.BlockPower * blockInteraction.Multiplier;
            }

            if (tempBlock < 0.5f)
            {
                TPC_Controller.DZInteractiveObject.Interaction interac = new TPC_Controller.DZInteractiveObject.BlockInteraction(
                        hum,
                        new TPC_Controller.DZInteractiveObject.ClothArmor(0, 0.5f - tempBlock, null));
                interac.Start();
            }
        }
    }
}
