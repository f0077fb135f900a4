// Stand-in for the Unity engine (UnityEngine.UI): Image, written for this project's scripts.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; SetVerticesDirty(); } }
    }
}
