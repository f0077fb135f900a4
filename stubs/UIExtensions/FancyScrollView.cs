// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): FancyScrollView, the early API. The view keeps one
// cell per visible slot, cloned from a template, and places them from the scroll position: the cell for data
// index i sits at cellOffset + (i - position) * cellInterval along the view (0..1), and is shown only inside 0..1.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public sealed class FancyScrollViewNullContext
    {
    }

    public abstract class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
    {
        [SerializeField, Range(0.01f, 1f)] protected float cellInterval = 0.2f;
        [SerializeField, Range(0f, 1f)] protected float cellOffset = 0.5f;
        [SerializeField] protected bool loop;
        [SerializeField] protected GameObject cellBase;
        [SerializeField] protected Transform cellContainer;

        readonly List<FancyScrollViewCell<TData, TContext>> cells = new List<FancyScrollViewCell<TData, TContext>>();
        float currentPosition;

        protected List<TData> cellData = new List<TData>();
        protected TContext context;

        protected void Awake()
        {
            if (cellBase != null) cellBase.SetActive(false);
        }

        protected void SetContext(TContext context)
        {
            this.context = context;
            foreach (var cell in cells) cell.Context = context;
        }

        protected void UpdateContents()
        {
            Refresh(currentPosition, true);
        }

        protected void UpdatePosition(float position)
        {
            Refresh(position, false);
        }

        void Refresh(float position, bool forceContent)
        {
            currentPosition = position;
            int slots = Mathf.CeilToInt(1f / cellInterval) + 1;
            int first = Mathf.CeilToInt(position - cellOffset / cellInterval);
            while (cells.Count < slots && cellBase != null)
            {
                var clone = Instantiate(cellBase, cellContainer != null ? cellContainer : transform);
                var cell = clone.GetComponent<FancyScrollViewCell<TData, TContext>>();
                cell.Context = context;
                cell.DataIndex = -1;
                cells.Add(cell);
            }
            int count = cellData == null ? 0 : cellData.Count;
            for (int k = 0; k < cells.Count; k++)
            {
                var cell = cells[k];
                int index = first + k;
                float at = cellOffset + (index - position) * cellInterval;
                if (loop && count > 0) index = (index % count + count) % count;
                bool visible = index >= 0 && index < count && at >= 0f && at <= 1f;
                cell.gameObject.SetActive(visible);
                if (!visible) continue;
                if (forceContent || cell.DataIndex != index)
                {
                    cell.DataIndex = index;
                    cell.UpdateContent(cellData[index]);
                }
                cell.UpdatePosition(at);
            }
        }
    }

    public abstract class FancyScrollView<TData> : FancyScrollView<TData, FancyScrollViewNullContext>
    {
    }

    public abstract class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
    {
        public int DataIndex { get; set; }
        public TContext Context { get; internal set; }

        public abstract void UpdateContent(TData itemData);

        // position runs 0..1 along the view; by default the cell moves down its parent's height, from top to bottom.
        public virtual void UpdatePosition(float position)
        {
            var area = transform.parent as RectTransform;
            float length = area != null ? area.rect.height : 0f;
            var p = transform.localPosition;
            transform.localPosition = new Vector3(p.x, (0.5f - position) * length, p.z);
        }
    }
}
