/*
 * Describes one hit: the source object, damage and push amounts, direction and impact point. Only
 * damage and push can change after construction, and AttackInteraction.PredictDamageParams passes
 * the object to block interactions' RecalculateDamag. Push is 0 when not given.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class DamageParameters
    {
        private DZInteractiveObject.InteractiveObject _source;
        private float _valueDamag;
        private float _valuePush;
        private Vector3 _vector;
        private Vector3 _point;

        public DamageParameters(DZInteractiveObject.InteractiveObject source, float valueDamag, Vector3 vector, Vector3 point, float valuePush = 0f)
        {
            _source = source;
            _valueDamag = valueDamag;
            _valuePush = valuePush;
            _vector = vector;
            _point = point;
        }

        public DZInteractiveObject.InteractiveObject Source { get { return _source; } }
        public float ValueDamag { get { return _valueDamag; } set { _valueDamag = value; } }
        public float ValuePush { get { return _valuePush; } set { _valuePush = value; } }
        public Vector3 Vector { get { return _vector; } }
        public Vector3 Point { get { return _point; } }
    }
}
