/*
 * Names the three coordinate axes, X, Y and Z, as the values 0 to 2.
 */
namespace RootMotion
{
    [System.Serializable]
    public enum Axis { X, Y, Z }
}
