/*
 * Implementers expose one DataTPC object through a getter with no setter.
 */
using UnityEngine;
using RootMotion.FinalIK;
namespace TPC_Controller
{
    /// <summary>
    ///  Interface for accessing TPC data storage.
    /// </summary>
    public interface ITpcDataContainer
    {
        DataTPC Data { get; }
    }
}
