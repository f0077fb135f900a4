/*
 * Base for world objects that take part in interactions. A static registry maps each Transform to
 * its object, so code that holds only a collider's transform can find it with Get. Each object
 * keeps its list of active interactions and raises add and remove events that Interaction listens
 * to. Update, driven by InteractiveObjectUpdater, runs a once-per-second fall check for
 * non-kinematic rigidbodies and then ticks the interactions this object masters. Destroy must be
 * called for the object to leave the registry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace TPC_Controller.DZInteractiveObject
{
    public abstract class InteractiveObject
    {
        public static System.Action<InteractiveObject> OnInteractiveObjectCreated;
        public static System.Action<InteractiveObject> OnInteractiveObjectDestroyed;

        private static Dictionary<Transform, InteractiveObject> _allIntrObjs = new Dictionary<Transform, InteractiveObject>();

        /// <summary>
        /// A null transform leaves the object unregistered: it gets no rigidbody, no created event
        /// and no registry entry. Registering the same transform twice throws in Dictionary.Add
        /// after the created event has already fired.
        /// </summary>
        public InteractiveObject(Transform transform)
        {
            _transform = transform;

            if (_transform == null) { return; }

            _rigidbody = _transform.GetComponent<Rigidbody>();

            Initializer.Init();

            if (OnInteractiveObjectCreated != null)
            {
                OnInteractiveObjectCreated.Invoke(this);
            }
            _allIntrObjs.Add(_transform, this);
        }

        /// <summary>
        /// Returns null for a transform with no registered object, such as an unregistered child
        /// collider's transform, while a null t throws in TryGetValue.
        /// </summary>
        public static InteractiveObject Get(Transform t)
        {
            if (_allIntrObjs.TryGetValue(t, out InteractiveObject intr))
            { return intr; }
            return null;
        }
        public static InteractiveObject[] GetAll()
        {
            InteractiveObject[] interactiveObjects = new InteractiveObject[_allIntrObjs.Values.Count];
            _allIntrObjs.Values.CopyTo(interactiveObjects, 0);
            return interactiveObjects;
        }

        private Transform _transform;
        public Transform ObjTransform { get { return _transform; } }

        public virtual Vector3 GetVisiblePos()
        {
            return _transform.position;
        }

        public virtual float GetVisibleRadius()
        {
            return 0.5f;
        }

        private Rigidbody _rigidbody;

        public System.Action<Interaction> OnAddActiveInteraction;
        public System.Action<Interaction> OnRemoveActiveInteraction;

        private List<Interaction> _activeInteractions = new List<Interaction>();

        #region protect falling

        private const float _checkInterval = 1f;
        private float _nextCheckingTime;
        private Vector3 _prevPosition = Vector3.zero;

        private NavMeshInit _stateNavMeshInit;

        enum NavMeshInit
        {
            needInit,
            complited,
            failed
        }

        #endregion protect falling


        /// <summary>
        /// Returns a fresh array, so callers may Break interactions while looping over it.
        /// </summary>
        public Interaction[] ActiveInteractions { get { return _activeInteractions.ToArray(); } }
        
        public virtual void AddActiveInteraction(Interaction interaction)
        {
            _activeInteractions.Add(interaction);
            if(OnAddActiveInteraction != null) { OnAddActiveInteraction.Invoke(interaction); }
        }
        
        public virtual void RemoveActiveInteraction(Interaction interaction)
        {
            _activeInteractions.Remove(interaction);
            if(OnRemoveActiveInteraction != null) { OnRemoveActiveInteraction.Invoke(interaction); }
        }

        public virtual List<Interaction> GetPossibleInteractions(InteractiveObject interactiveObject)
        {
            return new List<Interaction>();
        }

        public virtual void Update(float deltaTime)
        {
            ProtectFallingAndJam(deltaTime);

            // The loop reads the live list. An interaction that breaks itself during its Update is
            // removed, so the next one shifts into its slot and waits until the next tick.
            for (int i = 0; i < _activeInteractions.Count; i++)
            {
                // Interactions are listed on both participants but ticked only by their master, so
                // each one runs once per tick.
                if(_activeInteractions[i].MasterObject == this)
                {
                    _activeInteractions[i].Update(deltaTime);
                }
            }
        }

        private void ProtectFallingAndJam(float deltaTime)
        {
            if (_rigidbody == null || _rigidbody.isKinematic) { return; }

            
            if(_stateNavMeshInit == NavMeshInit.needInit)
            {
                // Area mask 1 is the Walkable area. Finding no NavMesh within 1000 units marks the
                // object failed and turns the check off for good.
                if (NavMesh.SamplePosition(ObjTransform.position, out NavMeshHit hit, 1000f, 1))
                {
                    _stateNavMeshInit = NavMeshInit.complited;
                }
                else
                {
                    _stateNavMeshInit = NavMeshInit.failed;
                }
            }


            if (Time.time < _nextCheckingTime || _stateNavMeshInit == NavMeshInit.failed) { return; }
            _nextCheckingTime = Time.time + _checkInterval;
            // The first check only records a position and adds up to 1 s of random delay, which
            // spreads out the checks of objects created together.
            if (_prevPosition == Vector3.zero)
            {
                _prevPosition = ObjTransform.position;
                _nextCheckingTime += UnityEngine.Random.value;
                return;
            }
            ResetPosition();
            _prevPosition = ObjTransform.position;
            
        }
        /// <summary>
        /// Moves the object only when it has sunk more than 1 unit below the nearest NavMesh point.
        /// With the NavMesh at y 0, an object at y -1.5 is put at y 1 with its velocities cleared,
        /// and one at y -0.5 stays.
        /// </summary>
        private void ResetPosition()
        {
            if (NavMesh.SamplePosition(ObjTransform.position, out NavMeshHit hit, 1000f, 1))
            {
                if (ObjTransform.position.y > hit.position.y - 1f) { return; }
                ObjTransform.position = hit.position + Vector3.up;
                _rigidbody.velocity = Vector3.zero;
                _rigidbody.angularVelocity = Vector3.zero;
            }
        }
        /// <summary>
        /// Raises the destroyed event, which removes the object from Initializer's update list,
        /// then drops it from the registry. Objects built with a null transform skip both.
        /// </summary>
        public virtual void Destroy()
        {
            if (_transform == null) { return; }
            if (OnInteractiveObjectDestroyed != null)
            {
                OnInteractiveObjectDestroyed.Invoke(this);
            }
            _allIntrObjs.Remove(_transform);
        }
    }
}
