/*
 * Armour item that dresses a character while it is worn on the body. When a hold interaction of
 * type onBody becomes active, it starts a block interaction between the wearer and itself and
 * swaps the wearer's cloth and helmet. When that hold is removed, it strips both and breaks its
 * own block interactions. The visuals come from the shared asset tables indexed by Appearance, or
 * from the clothes profile database when a profile id is given.
 */
using RootMotion.FinalIK;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class ClothArmor : TakebleObject
    {
        private int _appearance;
        private float _blockPower = 0.5f;
        private int profileId = -1;

        public ClothArmor(int appearance, float blockPower, Transform takebleObjectTransform, int profileId = -1) : base(takebleObjectTransform)
        {
            _blockPower = blockPower;
            this.profileId = profileId;
            _appearance = appearance;
            // Both handlers are subscribed here and detached only in Destroy, so an armour that is
            // never destroyed stays subscribed.
            OnAddActiveInteraction += OnAddInteraction;
            OnRemoveActiveInteraction += OnRemoveInteraction;
        }

        public float BlockPower
        {
            get { return _blockPower; }
        }

        public int Appearance
        {
            get { return _appearance; }
        }
        public int ProfileId
        {
            get { return profileId; }
        }
        public override void Destroy()
        {
            base.Destroy();
            OnAddActiveInteraction -= OnAddInteraction;
            OnRemoveActiveInteraction -= OnRemoveInteraction;
        }

        private void OnAddInteraction(Interaction intr)
        {
            HoldInteraction hold = intr as HoldInteraction;
            if (hold != null && hold.TakingType == TakingTypes.onBody)
            {
                new BlockInteraction(hold.MasterObject, this).Start();
                // A negative profileId, the default -1, selects the Clothes and Hairs tables at
                // index Appearance. Any other value loads the ClothesProfile for that id.
                if (profileId < 0)
                {
                    CharacterBuilderStatic.DressCloth(hold.MasterObject.ObjTransform, TPCComponentsAsset.Instance.Clothes[Appearance], null);
                    CharacterBuilderStatic.ChangeHelmet(hold.MasterObject.ObjTransform, TPCComponentsAsset.Instance.Hairs[Appearance].gameObject);
                }
                else
                {
                    // The profile is fetched twice, once for the skinned mesh inside its prefab
                    // and once for the helmet object.
                    CharacterBuilderStatic.DressCloth(hold.MasterObject.ObjTransform, (EntityProfilesDb.GetProfile(profileId) as ClothesProfile).GetPrefab().GetComponentInChildren<SkinnedMeshRenderer>(), null);
                    CharacterBuilderStatic.ChangeHelmet(hold.MasterObject.ObjTransform, (EntityProfilesDb.GetProfile(profileId) as ClothesProfile).Clothes.HelmetGameObject);
                }
            }
        }

        private void OnRemoveInteraction(Interaction intr)
        {
            HoldInteraction hold = intr as HoldInteraction;
            if (hold != null && hold.TakingType == TakingTypes.onBody)
            {
                // Passing null for the cloth and the helmet removes both from the wearer.
                CharacterBuilderStatic.DressCloth(hold.MasterObject.ObjTransform, null, null);
                CharacterBuilderStatic.ChangeHelmet(hold.MasterObject.ObjTransform, null);
                // Only block interactions whose submissive object is this armour are broken, and
                // other interactions are left running.
                foreach (Interaction interaction in ActiveInteractions)
                    if (interaction is BlockInteraction && interaction.SubmissiveObject == this)
                        interaction.Break();
            }
        }
    }
}
