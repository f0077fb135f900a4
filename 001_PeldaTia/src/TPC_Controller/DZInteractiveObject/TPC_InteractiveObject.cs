/*
 * Declares the hold poses and carry positions used by ITaker; neutral and none are 0, so unset
 * fields default to them.
 */
using UnityEngine;
using UnityEngine.UI;
using RootMotion.FinalIK;
using UnityEngine.AI;
using PeldaTia;
using TPC_Animator;

namespace TPC_Controller.DZInteractiveObject
{
    public enum HoldAnimationTypes { neutral, oneHandSword, twoHandSword, OneHandSpear, TwoHandSpear}
    public enum TakingTypes { none, inBothHands, inRightHand, inLeftHand, onLeftBelt, onRightBelt, onSpineRightToLeft, onSpineLeftToRight, onBody }
}
