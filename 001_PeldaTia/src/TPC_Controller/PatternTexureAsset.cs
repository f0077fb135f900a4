/*
 * Gives a lazily loaded shared asset holding pattern textures, loaded from a Resources asset or
 * created at runtime when none is found.
 */
using UnityEngine;

namespace TPC_Controller
{
	public class PatternTexureAsset : ScriptableObject
	{
		private static PatternTexureAsset instance = null;

		[SerializeField] private Texture[] patternTextures = new Texture[0];

		public static PatternTexureAsset Instance
		{
			get
			{

				if (instance == null)
				{
					instance = Resources.Load<PatternTexureAsset>("PatternTextureAsset");
					if (instance == null)
					{
						// The fallback instance keeps the empty array default, so PatternTextures
						// returns zero textures instead of null.
						instance = ScriptableObject.CreateInstance<PatternTexureAsset>();
					}
				}
				return instance;
			}
		}

		public Texture[] PatternTextures { get { return patternTextures; } }
	}
}
