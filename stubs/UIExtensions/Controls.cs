// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): HorizontalScrollSnap, RadialSlider, CooldownButton
// and SoftMaskScript, the members the example scripts use.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    // Pages are the children of the scroll rect's content, laid out side by side.
    [RequireComponent(typeof(ScrollRect))]
    public class HorizontalScrollSnap : MonoBehaviour
    {
        // Moves the content so the page's left edge sits where the first page's does; out-of-range indices clamp.
        public void GoToScreen(int screenIndex)
        {
            var scrollRect = GetComponent<ScrollRect>();
            var content = scrollRect.content;
            if (content == null || content.childCount == 0) return;
            int page = Mathf.Clamp(screenIndex, 0, content.childCount - 1);
            var p = content.localPosition;
            content.localPosition = new Vector3(content.GetChild(0).localPosition.x - content.GetChild(page).localPosition.x, p.y, p.z);
            scrollRect.horizontalNormalizedPosition = content.childCount > 1 ? page / (content.childCount - 1f) : 0f;
        }
    }

    // A radial fill: Value 0..1 is the image's fill amount, Angle the same in degrees (0..360).
    [RequireComponent(typeof(Image))]
    public class RadialSlider : MonoBehaviour
    {
        public float Value
        {
            get { return GetComponent<Image>().fillAmount; }
            set { GetComponent<Image>().fillAmount = Mathf.Clamp01(value); }
        }

        public float Angle
        {
            get { return Value * 360f; }
            set { Value = value / 360f; }
        }
    }

    // A press starts the cooldown; CooldownTimeElapsed counts up to CooldownTimeout and stays there while ready.
    public class CooldownButton : MonoBehaviour, IPointerDownHandler
    {
        public float CooldownTimeout = 1f;

        float elapsed;
        bool coolingDown;

        public float CooldownTimeElapsed
        {
            get { return coolingDown ? elapsed : CooldownTimeout; }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (coolingDown) return;
            coolingDown = true;
            elapsed = 0f;
        }

        void Update()
        {
            if (!coolingDown) return;
            elapsed += Time.deltaTime;
            if (elapsed >= CooldownTimeout) coolingDown = false;
        }
    }

    // The mask's alpha cut-off; nothing is drawn, so it is only kept.
    public class SoftMaskScript : MonoBehaviour
    {
        [Range(0f, 1f)] public float CutOff;
    }
}
