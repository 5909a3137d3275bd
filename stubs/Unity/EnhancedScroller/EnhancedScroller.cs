// Stand-in for the EnhancedScroller asset (EnhancedUI, EnhancedUI.EnhancedScroller): ReloadData asks the delegate for the
// count and a cell view for each index (no virtualisation: every cell is live), positions follow the delegate's cell sizes,
// and the scroll position moves with LinearVelocity (decelerating, snapping to a cell when asked).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI
{
    public class SmallList<T>
    {
        T[] data;
        public int Count;

        public T this[int i]
        {
            get => data[i];
            set => data[i] = value;
        }

        public void Add(T item)
        {
            if (data == null) data = new T[8];
            else if (Count == data.Length) System.Array.Resize(ref data, data.Length * 2);
            data[Count++] = item;
        }

        public void Clear() => Count = 0;
    }
}

namespace EnhancedUI.EnhancedScroller
{
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public int cellIndex;
        public int dataIndex;
        public bool active;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum { Vertical, Horizontal }

        public ScrollDirectionEnum scrollDirection;
        public bool snapping;
        public ScrollerScrolledDelegate scrollerScrolled;
        public float _scrollPosition;

        const float DecelerationRate = 0.135f;
        const float SnapVelocityThreshold = 100f;

        IEnhancedScrollerDelegate _delegate;
        ScrollRect _scrollRect;
        Transform _container;
        float _velocity;
        bool _snapped = true;
        readonly List<float> _offsets = new List<float>();   // start of each cell, plus the end of the last
        readonly List<EnhancedScrollerCellView> _active = new List<EnhancedScrollerCellView>();
        readonly List<(EnhancedScrollerCellView prefab, EnhancedScrollerCellView view)> _recycled = new List<(EnhancedScrollerCellView, EnhancedScrollerCellView)>();
        readonly Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> _prefabOf = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate { get => _delegate; set => _delegate = value; }

        public ScrollRect ScrollRect
        {
            get
            {
                if (_scrollRect == null) _scrollRect = GetComponent<ScrollRect>();
                if (_scrollRect == null) _scrollRect = gameObject.AddComponent<ScrollRect>();
                return _scrollRect;
            }
        }

        public int NumberOfCells => _delegate != null ? _delegate.GetNumberOfCells(this) : 0;

        float ViewportSize
        {
            get
            {
                var rt = transform as RectTransform;
                if (rt == null) return 0f;
                return scrollDirection == ScrollDirectionEnum.Vertical ? rt.rect.height : rt.rect.width;
            }
        }

        float ScrollSize => Mathf.Max(0f, (_offsets.Count > 0 ? _offsets[_offsets.Count - 1] : 0f) - ViewportSize);

        public float ScrollPosition
        {
            get => _scrollPosition;
            set
            {
                float p = Mathf.Clamp(value, 0f, ScrollSize);
                if (p == _scrollPosition) return;
                _scrollPosition = p;
                float n = ScrollSize > 0f ? p / ScrollSize : 0f;
                var normalized = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(0f, 1f - n) : new Vector2(n, 0f);
                ScrollRect.normalizedPosition = normalized;
                scrollerScrolled?.Invoke(this, normalized, _scrollPosition);
            }
        }

        // Positive velocity moves a vertical list's content up (towards later cells) and a horizontal list's content right.
        public float LinearVelocity
        {
            get => _velocity;
            set { _velocity = value; _snapped = false; }
        }

        public int EndCellViewIndex => _offsets.Count < 2 ? -1 : GetCellViewIndexAtPosition(_scrollPosition + ViewportSize);

        public void SetScrollPositionImmediately(float scrollPosition)
        {
            _velocity = 0f;
            ScrollPosition = scrollPosition;
        }

        public int GetCellViewIndexAtPosition(float position)
        {
            int last = _offsets.Count - 2;
            if (last < 0) return 0;
            for (int i = 0; i < last; i++)
                if (position < _offsets[i + 1]) return i;
            return last;
        }

        // Rebuilds every cell: the old views go back to the recycle pool, the delegate hands out a view per index.
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (var view in _active)
            {
                if (view == null) continue;
                view.active = false;
                view.gameObject.SetActive(false);
                if (_prefabOf.TryGetValue(view, out var prefab)) _recycled.Add((prefab, view));
            }
            _active.Clear();
            _offsets.Clear();
            _velocity = 0f;
            if (_delegate == null) return;

            int count = _delegate.GetNumberOfCells(this);
            float offset = 0f;
            for (int i = 0; i < count; i++)
            {
                _offsets.Add(offset);
                offset += _delegate.GetCellViewSize(this, i);
            }
            _offsets.Add(offset);

            for (int i = 0; i < count; i++)
            {
                var view = _delegate.GetCellView(this, i, i);
                if (view == null) continue;
                view.cellIndex = i;
                view.dataIndex = i;
                view.active = true;
                view.transform.SetParent(Container, false);
                view.transform.SetAsLastSibling();
                var rt = view.transform as RectTransform;
                // Each view is placed by its anchoredPosition, taken from the offsets, while
                // EnhancedScroller lays its cells out with a layout group on the container.
                if (rt != null)
                    rt.anchoredPosition = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(0f, -_offsets[i]) : new Vector2(_offsets[i], 0f);
                view.gameObject.SetActive(true);
                _active.Add(view);
            }
            _scrollPosition = -1f;
            ScrollPosition = scrollPositionFactor * ScrollSize;
        }

        // A view for the delegate: a recycled one of the same prefab, else a new copy under the container.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            for (int i = 0; i < _recycled.Count; i++)
            {
                // Pooled views match on the prefab object they were copied from, while
                // EnhancedScroller's own pool matches on the cell view's cellIdentifier string.
                if (_recycled[i].prefab != cellPrefab) continue;
                var reused = _recycled[i].view;
                _recycled.RemoveAt(i);
                if (reused == null) { i--; continue; }
                return reused;
            }
            var view = Instantiate(cellPrefab, Container);
            _prefabOf[view] = cellPrefab;
            return view;
        }

        Transform Container
        {
            get
            {
                if (_container == null)
                {
                    var go = new GameObject("Container");
                    go.transform.SetParent(transform, false);
                    _container = go.transform;
                }
                return _container;
            }
        }

        void Update()
        {
            // The velocity here is the stub's own and decays by the fixed DecelerationRate over
            // unscaled time, while EnhancedScroller reads and writes LinearVelocity through the
            // ScrollRect's velocity and leaves inertia to it.
            if (_velocity == 0f)
            {
                if (snapping && !_snapped) Snap();
                return;
            }
            float dt = Time.unscaledDeltaTime;
            float delta = _velocity * dt;
            ScrollPosition += scrollDirection == ScrollDirectionEnum.Vertical ? delta : -delta;
            _velocity *= Mathf.Pow(DecelerationRate, dt);
            if (Mathf.Abs(_velocity) < 1f || _scrollPosition <= 0f || _scrollPosition >= ScrollSize) _velocity = 0f;
            if (snapping && Mathf.Abs(_velocity) < SnapVelocityThreshold) Snap();
        }

        // Centres the cell under the middle of the view.
        void Snap()
        {
            // The jump is immediate and always centres the cell, while EnhancedScroller's snap
            // uses its configurable watch and jump offsets and can tween.
            _velocity = 0f;
            _snapped = true;
            if (_offsets.Count < 2) return;
            int i = GetCellViewIndexAtPosition(_scrollPosition + ViewportSize * 0.5f);
            float centre = (_offsets[i] + _offsets[i + 1]) * 0.5f;
            ScrollPosition = centre - ViewportSize * 0.5f;
        }
    }
}

namespace EnhancedScrollerDemos.GridSelection
{
    // From the asset's grid-selection demo: raised when an item's selection changes.
    public delegate void SelectedChangedDelegate(bool val);
}

namespace EnhancedScrollerDemos.SelectionDemo
{
    // From the asset's selection demo: raised when a cell view is picked.
    public delegate void SelectedDelegate(EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellView);
}
