/*
 * Lives for half a second after it is created, then, when destroyed, resets the FullBodyBipedIK
 * references on its root so the solver picks up the bones after a body mesh swap.
 */
using UnityEngine;
using RootMotion.FinalIK;

namespace TPC_Controller
{
    public class CharacterFBBIKReinitiator : MonoBehaviour
    {


        void Start()
        {

            Destroy(gameObject, 0.5f);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            var ik = transform.root.GetComponentInChildren<FullBodyBipedIK>();
            if (ik == null)
            {
                return;
            }
            if (ik != null)
            {
                ik.SetReferences(ik.references, ik.solver.rootNode);
            }
        }
    }
}
