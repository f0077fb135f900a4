// Stand-in for the Unity engine (UnityEngine.UI): Graphic and MaskableGraphic, written for this project's scripts.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Draws nothing: the dirty calls made when the color changes or the graphic is enabled have
    /// empty bodies here.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = new Color(1f, 1f, 1f, 1f);

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
