/*
 * Declares option sets for image effects: antialiasing algorithm, lens-flare style, tweak level,
 * HDR bloom mode and bloom blend mode. Every member has an explicit value, so reordering lines
 * leaves the numbers unchanged.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public enum AAMode {
        FXAA2 = 0,
        FXAA3Console = 1,
        FXAA1PresetA = 2,
        FXAA1PresetB = 3,
        NFAA = 4,
        SSAA = 5,
        DLAA = 6,
    }
    public enum LensflareStyle34
    {
	    Ghosting = 0,
	    Anamorphic = 1,
	    Combined = 2,
    }
    public enum TweakMode34
    {
	    Basic = 0,
	    Complex = 1,
    }
    public enum HDRBloomMode {
        Auto = 0,
        On = 1,
        Off = 2,
    }
    public enum BloomScreenBlendMode {
        Screen = 0,
        Add = 1,
    }
}
