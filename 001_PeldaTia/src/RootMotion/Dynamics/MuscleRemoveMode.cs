/*
 * Lists three muscle removal modes, Sever, Explode and Numb, with the values 0 to 2.
 */
using UnityEngine;
using RootMotion.Dynamics;

namespace RootMotion.Dynamics
{
    [System.Serializable]
    public enum MuscleRemoveMode { Sever, Explode, Numb }
}
