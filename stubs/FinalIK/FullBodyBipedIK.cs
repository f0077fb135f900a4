// Stand-in for RootMotion Final IK (RootMotion.FinalIK): the full-body biped IK component. Nothing is solved;
// the component keeps the solver's master weight, root node and per-effector weights, and solver is a view
// onto them. The game's own FullBodyBipedEffector enum lives in the game assembly, which this one cannot see,
// so effectors are taken as any enum or int (IConvertible) and keyed by their integer value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    // The bone references of the biped; the game only hands them back to SetReferences.
    [Serializable]
    public class BipedReferences
    {
    }

    public class IKEffector
    {
        public float positionWeight;
        public float rotationWeight;
    }

    public class IKSolverFullBodyBiped
    {
        readonly FullBodyBipedIK ik;

        internal IKSolverFullBodyBiped(FullBodyBipedIK ik)
        {
            this.ik = ik;
        }

        public float IKPositionWeight
        {
            get { return ik.m_IKPositionWeight; }
            set { ik.m_IKPositionWeight = value; }
        }

        public Transform rootNode
        {
            get { return ik.m_RootNode; }
        }

        public IKEffector GetEffector(IConvertible effector)
        {
            int key = effector.ToInt32(null);
            if (!ik.effectors.TryGetValue(key, out var e))
            {
                e = new IKEffector();
                ik.effectors.Add(key, e);
            }
            return e;
        }
    }

    public class FullBodyBipedIK : MonoBehaviour
    {
        [SerializeField] internal float m_IKPositionWeight = 1f;
        [SerializeField] internal Transform m_RootNode;
        internal readonly Dictionary<int, IKEffector> effectors = new Dictionary<int, IKEffector>();

        public BipedReferences references = new BipedReferences();

        public IKSolverFullBodyBiped solver
        {
            get { return new IKSolverFullBodyBiped(this); }
        }

        public void SetReferences(BipedReferences references, Transform rootNode)
        {
            this.references = references;
            m_RootNode = rootNode;
        }
    }
}
