/*
 * Keeps a once-per-second snapshot of the other interactive objects this creature can see, and
 * exposes its TPC data, action collection and move blocks through the interfaces it implements.
 * Update runs the base update and then CheckVisible, which rebuilds visibleItems only when its
 * timer has run out. GetVisible returns whatever array was built last. A handler attached to
 * OnInteractiveObjectDestroyed in the constructor, and detached in Destroy, removes the reported
 * object from that array so it drops out before the next scan.
 */
using System.Collections.Generic;
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class Beast : InteractiveObject, ITpcDataContainer, IMover, IWatcher
    {
        #region Values
        private DataTPC data;
        private Human.ActionContainerCollection actions;

        /// <summary>
        /// MoveBlocks hands out this same list, so callers add and remove blocks on it directly.
        /// </summary>
        private List<TPCMoveBlock> moveBlocks = new List<TPCMoveBlock>();

        /// <summary>
        /// Starts as an empty array, so GetVisible returns a non-null result before the first scan.
        /// </summary>
        private InteractiveObject[] visibleItems = new InteractiveObject[] { };
        private float nextTimeCheckVisible;
        #endregion

        #region Link
        public Beast(DataTPC data, Transform character) : base(character)
        {
            actions = new Human.ActionContainerCollection(ObjTransform);
            this.data = data;
            OnInteractiveObjectDestroyed += OnIntrObjDestroy;
        }
        #endregion

        #region GetSet
        public InteractiveObject InteractiveObject
        {
            get
            {
                return this;
            }
        }

        public DataTPC Data
        {
            get
            {
                return data;
            }
        }

        public Human.ActionContainerCollection Actions
        {
            get
            {
                return actions;
            }
        }

        public List<TPCMoveBlock> MoveBlocks
        {
            get
            {
                return moveBlocks;
            }
        }
        #endregion

        #region BaseOverrides
        public override void Destroy()
        {
            base.Destroy();
            OnInteractiveObjectDestroyed -= OnIntrObjDestroy;
        }
        #endregion

        #region Invoke
        public InteractiveObject[] GetVisible()
        {
            return visibleItems;
        }  
        #endregion

        #region Allert
        private void OnIntrObjDestroy(InteractiveObject intrObj)
        {
            // Copies the array into a list to drop one entry, then turns it back into an array.
            // Remove drops only the first match, and the contents stay the same when the object
            // was not visible.
            List<InteractiveObject> remaining = new List<InteractiveObject>();
            remaining.AddRange(visibleItems);
            remaining.Remove(intrObj);

            visibleItems = remaining.ToArray();
        }
        #endregion

        #region Check
        private void CheckVisible()
        {
            // Limits scans to one per second of game time; between scans visibleItems keeps its
            // last value.
            if (Time.time < nextTimeCheckVisible)
            {
                return;
            }
            nextTimeCheckVisible = Time.time + 1;

            // The eye point sits one unit along the local up axis, the same point GetVisiblePos
            // reports for this object.
            Vector3 checkPoint = ObjTransform.position + ObjTransform.up;
            Vector3 vectorLook = ObjTransform.forward;

            // Distance zones: beyond 15 nothing is seen. Beyond 4, a target must be within 60° of
            // forward and have a clear ray. Between 2 (integer 4 / 2) and 4, it only needs to be
            // within 120°. At 2 or closer it is seen from any side. For example, a target 3 units
            // away at 100° counts as seen.
            int distanceMax = 15;
            int angleMax = 60;
            int distanceIgnoreLook = 4;

            List<InteractiveObject> result = new List<InteractiveObject>();
            foreach (InteractiveObject item in TPC_Controller.DZInteractiveObject.InteractiveObject.GetAll())
            {
                if (item == this)
                {
                    continue;
                }
                Vector3 vectorTo = item.GetVisiblePos() - checkPoint;
                Vector3 vectorToN = vectorTo.normalized;
                float distance = vectorTo.magnitude;

                if (distance > distanceMax)
                {
                    continue;
                }
                
                if (distance > distanceIgnoreLook)
                {
                    if (Vector3.Angle(vectorToN, vectorLook) > angleMax)
                    {
                        continue;                        
                    }

                    // The ray uses layer mask 1 (layer 0 only) and stops short by the target's
                    // visible radius.
                    if(Physics.Raycast(checkPoint, vectorToN, distance - item.GetVisibleRadius(), 1))
                    {
                        continue;
                    }
                }
                else if(distance > distanceIgnoreLook / 2)
                {
                    if (Vector3.Angle(vectorToN, vectorLook) > angleMax*2)
                    {
                        continue;
                    }
                }
                
                result.Add(item);
            }

            // Replaces the array rather than editing it, so an array returned earlier by
            // GetVisible keeps its old contents.
            visibleItems = result.ToArray();
        }
        #endregion

        #region Calculat
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            CheckVisible();
        }
        #endregion

        #region Variantors
        public override Vector3 GetVisiblePos()
        {
            return ObjTransform.position + ObjTransform.up;
        }
        /// <summary>
        /// CheckVisible shortens its ray by this radius when the target is this object.
        /// </summary>
        public override float GetVisibleRadius()
        {
            return 0.7f;
        }

        public Interaction[] GetPossibleInteractionsOnVisible()
        {
            List<Interaction> result = new List<Interaction>();

            return result.ToArray();
        }
        public override List<Interaction> GetPossibleInteractions(InteractiveObject interactiveObject)
        {
            List<Interaction> result = new List<Interaction>();

            return result;
        }
        #endregion
    }
}
