/*
 * Defines the contracts that third-person controller parts use to reach each other: action
 * registration, movement blocks, item taking through the Final IK interaction system, animator
 * state, watching visible objects, auto-move targets and receiving damage.
 */
using System.Collections.Generic;
using UnityEngine;
using PeldaTia;
using TPC_Animator;
using TPC_Controller.DZInteractiveObject;
using RootMotion.FinalIK;

namespace TPC_Controller
{
    /// <summary>
    /// Values are explicit and sparse (1, 4, 7, 9, 10), so the numbers in between are not members.
    /// </summary>
    public enum TPCActionTypes { move=1, inputJump=4, attack=7, ragdollToDead=9, ragdollToStand=10 }

    public interface ITPCActionsHandler
    {    
        void AddTPCAction(TPCAbstractAction action);
        void RemoveTPCAction(TPCAbstractAction action);
    }

    public interface IMover
    {        
        InteractiveObject InteractiveObject { get; }
        List<TPCMoveBlock> MoveBlocks { get;  }
        Human.ActionContainerCollection Actions { get; }
    }

    public interface ITaker
    {
        InteractionSystem InteractionSystem { get; }
        InteractiveObject InteractiveObject { get;  }
        /// <summary>
        /// A Stack, so effectors come off last-in first-out; StopStackIsEmpty reports on it.
        /// </summary>
        Stack<FullBodyBipedEffector> StopStack { get;  }
        bool StopStackIsEmpty { get; }
        /// <summary>
        /// Keyed by TakingTypes, so there is at most one transform per taking type.
        /// </summary>
        Dictionary<TakingTypes, Transform> PossiblesToTake { get; }

        void SetHoldAnimation(HoldAnimationTypes holdAnimation);

    }
    

    /// <summary>
    /// Used for giving access to animate-information.
    /// </summary>
    public interface IAnimatorContainer
    {      
        Animator Animator { get; }        
        AnimationType CurrentAnimationType { get; set; }
    }
    
    public interface IWatcher
    {
        InteractiveObject InteractiveObject { get;  }

        Interaction[] GetPossibleInteractionsOnVisible();
        InteractiveObject[] GetVisible();
    }

    public interface IAutoMover
    {
        AutoMoveTarget AutoMoveTarget { get; set; }
    }

    public interface IDamagebleItem
    {
        void Damage(DamageParameters damag);
    }
}
