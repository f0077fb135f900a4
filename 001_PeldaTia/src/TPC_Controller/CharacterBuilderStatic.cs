/*
 * Builds characters by instantiating a base prefab from Resources and swapping mesh data into its
 * named child renderers. Creat loads the humanoid base, gives every child named "body" the new
 * mesh and avatar, and then dresses the cloth. CreateBeast does the same from the "leoness"
 * prefab, with no clothing. ReplaceBodyMesh copies the source mesh, rebinds its bones by name onto
 * the character's existing skeleton and, for bodies, swaps the Animator avatar and spawns a
 * CharacterFBBIKReinitiator. DressCloth replaces the trim areas so that body geometry under the
 * new clothes is cut away.
 */
using UnityEngine;


namespace TPC_Controller
{


    public class CharacterBuilderStatic
    {


        /// <summary>
        /// A null cloth leaves the character's cloth renderer disabled; hair is handed to
        /// SwithHair.
        /// </summary>
        public static Transform Creat(SkinnedMeshRenderer body, SkinnedMeshRenderer cloth = null, GameObject hair = null)
        {
            Transform creat = CreateBaseTPC();

            var bodies = creat.GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < bodies.Length; i++)
            {
                if (bodies[i].transform.name == "body")
                {
                    ReplaceBodyMesh(bodies[i], body);
                }
            }
            DressCloth(creat, cloth);
            SwithHair(creat, hair);

            return creat;

        }

        public static Transform CreateBeast(SkinnedMeshRenderer body)
        {
            Transform creat = CreateBaseBeastTpc();

            var bodies = creat.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < bodies.Length; i++)
            {
                if (bodies[i].transform.name == "body")
                {
                    ReplaceBodyMesh(bodies[i], body);
                }
            }
            return creat;
        }

        /// <summary>
        /// Renderers are searched including inactive ones. For each one named "cloth", every
        /// currently active trim area on the character is destroyed before the cloth's own areas
        /// are copied across.
        /// </summary>
        public static void DressCloth(Transform human, SkinnedMeshRenderer cloth, Material clothMaterial = null)
        {
            var skinMeshes = human.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            for (int i = 0; i < skinMeshes.Length; i++)
            {
                if (skinMeshes[i].transform.name == "cloth")
                {
                    foreach (var area in human.GetComponentsInChildren<AreaForRemoveMeshPart>())
                    {
                        MonoBehaviour.Destroy(area.gameObject);
                    }
                    if (cloth == null)
                    {
                        skinMeshes[i].enabled = false;
                    }
                    else
                    {
                        skinMeshes[i].enabled = true;
                        // replaceAvatar is false, so the clothing takes mesh, bones and materials
                        // but leaves the Animator avatar and IK set by the body.
                        ReplaceBodyMesh(skinMeshes[i], cloth, false);

                        // The areas come from the hierarchy the source cloth belongs to, and each
                        // is recreated under the character's cloth parent at the same local pose.
                        var areaForRemoveMesh = cloth.transform.parent.GetComponentsInChildren<AreaForRemoveMeshPart>();
                        for (int j = 0; j < areaForRemoveMesh.Length; j++)
                        {
                            areaForRemoveMesh[j].TryAttachToOtherSkelet(skinMeshes[i].transform.parent);
                        }

                        // Replace the material with the provided custom cloth material
                        if (clothMaterial != null)
                        {
                            skinMeshes[i].sharedMaterial = clothMaterial;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects a HelmetController somewhere under human, inactive objects included; passing a
        /// null helmet removes the current one.
        /// </summary>
        public static void ChangeHelmet(Transform human, GameObject helmet)
        {
            var controller = human.GetComponentInChildren<HelmetController>(true);
            controller.SetCurrentHelmet(helmet);
        }

        public static void SwithHair(Transform human, GameObject hair)
        {

        }


        private static Transform CreateBaseTPC()
        {
            Transform human = Resources.Load<Transform>("baseTPC_Charcter");
            Transform creat = MonoBehaviour.Instantiate(human);

            return creat;
        }

        private static Transform CreateBaseBeastTpc()
        {
            Transform human = Resources.Load<Transform>("leoness");
            Transform creat = MonoBehaviour.Instantiate(human);

            return creat;
        }

        /// <summary>
        /// Looks up the sibling named "hair" under currentHair's parent, gives it a copy of the new
        /// mesh and takes the new hair's shared materials.
        /// </summary>
        private static void ReplaceHairMesh(MeshRenderer currentHair, GameObject newHair)
        {
            MeshFilter currHairMeshFilter = currentHair.transform.parent.Find("hair").GetComponent<MeshFilter>();
            MeshRenderer currHairMeshRenderer = currentHair.transform.parent.Find("hair").GetComponent<MeshRenderer>();

            MeshFilter newHairMeshFilter = newHair.GetComponent<MeshFilter>();
            MeshRenderer newHairMeshRenderer = newHair.GetComponent<MeshRenderer>();

            currHairMeshFilter.sharedMesh = MonoBehaviour.Instantiate(newHairMeshFilter.sharedMesh);
            currHairMeshRenderer.materials = newHairMeshRenderer.sharedMaterials;


        }

        /// <summary>
        /// Bones come from the sibling renderer named "body". Each new bone slot i first takes the
        /// current skeleton's bone at the same index, then is replaced by a bone with the same name
        /// if one exists. If slot 3 is named "spine", the current "spine" is used; with no name
        /// match, bones[3] stays. The current skeleton therefore needs at least as many bones as
        /// newBody.
        /// </summary>
        private static void ReplaceBodyMesh(SkinnedMeshRenderer currentBody, SkinnedMeshRenderer newBody, bool replaceAvatar = true)
        {

            Transform[] bones = currentBody.transform.parent.Find("body").GetComponent<SkinnedMeshRenderer>().bones;
            Transform[] bones2 = new Transform[newBody.bones.Length];


            for (int i = 0; i < newBody.bones.Length; i++)
            {
                bones2[i] = bones[i];
                foreach (var bone in bones)
                {
                    if (bone.name == newBody.bones[i].name)
                    {
                        bones2[i] = bone;
                        break;
                    }
                }
            }

            // The copied mesh is the one AreaForRemoveMeshPart later edits through sharedMesh, so
            // trimming never touches the source asset.
            Mesh newMesh = MonoBehaviour.Instantiate(newBody.sharedMesh);
            currentBody.sharedMesh = newMesh;

            currentBody.bones = bones2;
            currentBody.materials = newBody.sharedMaterials;
            currentBody.localBounds = newBody.localBounds;
            if (replaceAvatar)
            {
                //find Animator in parent and replace it avatar
                currentBody.GetComponentInParent<Animator>().avatar = newBody.transform.parent.GetComponent<Animator>().avatar;
                // The helper is parented to the character root and rebinds FullBodyBipedIK after
                // the avatar change.
                var creater = new GameObject("CharacterInitiator");
                creater.transform.parent = currentBody.transform.root;
                creater.AddComponent<CharacterFBBIKReinitiator>();
            }
        }



    }

}
