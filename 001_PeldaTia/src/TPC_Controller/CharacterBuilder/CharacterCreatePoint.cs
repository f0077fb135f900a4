/*
 * Spawns a base character with the serialized body mesh at Start and moves it to this object's
 * position and rotation.
 */
using UnityEngine;

namespace TPC_Controller.CharacterBuilder
{


    public class CharacterCreatePoint : MonoBehaviour
    {

        [SerializeField]
        private SkinnedMeshRenderer _body;


        [SerializeField]
        private Material _bodyMaterial;

        void Start()
        {
            var TPC = CharacterBuilderStatic.Creat(_body);
            TPC.position = transform.position;
            TPC.rotation = transform.rotation;
        }

    }
}
