/*
 * Holds the lists of available bodies, hairs, clothes, weapons and shields in one
 * ScriptableObject, reached through a lazily loaded singleton.
 */
using UnityEngine;

namespace TPC_Controller
{
	public class TPCComponentsAsset : ScriptableObject
	{

		static TPCComponentsAsset _instance = null;

		/// <summary>
		/// The first access loads the Resources asset named TPCComponentsAsset. When that asset is
		/// absent, an empty in-memory instance is created instead, so callers get empty arrays
		/// rather than null. The result is cached in _instance.
		/// </summary>
		public static TPCComponentsAsset Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load<TPCComponentsAsset>("TPCComponentsAsset");
					if (_instance == null)
					{
						_instance = CreateInstance<TPCComponentsAsset>();
					}
				}
				return _instance;
			}
		}

		[SerializeField]
		private SkinnedMeshRenderer[] _bodys = new SkinnedMeshRenderer[0];
		[SerializeField]
		private MeshRenderer[] _hairs = new MeshRenderer[0];
		[SerializeField]
		private SkinnedMeshRenderer[] _clothes = new SkinnedMeshRenderer[0];

		[SerializeField]
		private Transform[] _oneHandMeeleWeapons = new Transform[0];
		[SerializeField]
		private Transform[] _twoHandMeeleWeapons = new Transform[0];

		[SerializeField]
		private Transform[] _shields = new Transform[0];

		public SkinnedMeshRenderer[] Bodys { get { return _bodys; } }
		public MeshRenderer[] Hairs { get { return _hairs; } }
		public SkinnedMeshRenderer[] Clothes { get { return _clothes; } }

		public Transform[] OneHandMeeleWeapons { get { return _oneHandMeeleWeapons; } }
		public Transform[] TwoHandMeeleWeapons { get { return _twoHandMeeleWeapons; } }

		public Transform[] Shields { get { return _shields; } }


	}

}
