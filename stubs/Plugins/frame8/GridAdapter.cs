// Stand-in for the frame8 adapter's grid: groups of cells, one cell views holder per visible item, recycled as the grid scrolls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
    [Serializable]
    public class GridParams
    {
        public RectTransform content;
        public RectTransform cellPrefab;
        public int numCellsPerGroup = 4;
        public int numVisibleGroups = 2;
    }

    public class CellViewsHolder
    {
        public int ItemIndex = -1;
        public RectTransform root;

        public virtual void Init(RectTransform root, int itemIndex)
        {
            this.root = root;
            ItemIndex = itemIndex;
            CollectViews();
        }

        // Finds the cell's views under root.
        public virtual void CollectViews()
        {
        }

        public virtual void OnBeforeRecycled()
        {
        }
    }

    public class CellGroupViewsHolder<TCellVH> where TCellVH : CellViewsHolder
    {
        public int ItemIndex = -1;
        public RectTransform root;
        public TCellVH[] ContainingCellViewsHolders;
        public int NumActiveCells;
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour
        where TParams : GridParams, new()
        where TCellVH : CellViewsHolder, new()
    {
        [SerializeField]
        protected TParams _Params = new TParams();
        protected int _CellsCount;
        protected int _VisibleItemsCount;
        protected List<CellGroupViewsHolder<TCellVH>> _VisibleItems = new List<CellGroupViewsHolder<TCellVH>>();
        int mFirstGroup;
        bool mScrolled;

        protected virtual void Awake()
        {
            if (_Params.content == null)
            {
                _Params.content = RectOf(transform.Find("Viewport/Content") ?? transform);
            }
        }

        protected virtual void Start()
        {
            Refresh();
        }

        // A scroll is laid out on the next Update, as a scroll view moves on its next layout pass.
        protected virtual void Update()
        {
            if (mScrolled)
            {
                Layout(false);
            }
        }

        protected virtual void OnDestroy()
        {
            _VisibleItems.Clear();
            _VisibleItemsCount = 0;
        }

        protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);

        // newItemIndex is the item the holder is about to show, or -1 when it is being disabled.
        protected virtual void OnBeforeRecycleOrDisableCellViewsHolder(TCellVH viewsHolder, int newItemIndex)
        {
        }

        public void Refresh()
        {
            Refresh(false);
        }

        /// <summary>
        /// Both arguments are ignored in this stub, so every refresh lays out from mFirstGroup and
        /// updates all shown cells. The frame8 adapter uses them to choose which content edge stays
        /// put and whether scroll velocity is kept.
        /// </summary>
        public virtual void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
        {
            Layout(true);
        }

        public void ScrollTo(int itemIndex)
        {
            mFirstGroup = itemIndex / CellsPerGroup();
            mScrolled = true;
        }

        int CellsPerGroup()
        {
            return Math.Max(1, _Params.numCellsPerGroup);
        }

        int GroupCount()
        {
            return (Math.Max(0, _CellsCount) + CellsPerGroup() - 1) / CellsPerGroup();
        }

        void Layout(bool updateAll)
        {
            mScrolled = false;
            int n = CellsPerGroup();
            int groups = GroupCount();
            int shownGroups = Math.Min(Math.Max(1, _Params.numVisibleGroups), groups);
            mFirstGroup = Math.Max(0, Math.Min(mFirstGroup, groups - shownGroups));
            while (_VisibleItems.Count < shownGroups)
            {
                _VisibleItems.Add(CreateGroup(n));
            }
            for (int k = 0; k < _VisibleItems.Count; k++)
            {
                CellGroupViewsHolder<TCellVH> group = _VisibleItems[k];
                bool shown = k < shownGroups;
                group.ItemIndex = shown ? mFirstGroup + k : -1;
                group.root.gameObject.SetActive(shown);
                TCellVH first = group.ContainingCellViewsHolders[0];
                group.root.localPosition = new Vector3(0f, -k * first.root.rect.height, 0f);
                int active = 0;
                for (int j = 0; j < group.ContainingCellViewsHolders.Length; j++)
                {
                    TCellVH cell = group.ContainingCellViewsHolders[j];
                    int index = shown && group.ItemIndex * n + j < _CellsCount ? group.ItemIndex * n + j : -1;
                    if (cell.ItemIndex != index)
                    {
                        if (cell.ItemIndex >= 0)
                        {
                            OnBeforeRecycleOrDisableCellViewsHolder(cell, index);
                        }
                        cell.ItemIndex = index;
                        cell.root.gameObject.SetActive(index >= 0);
                        if (index >= 0)
                        {
                            UpdateCellViewsHolder(cell);
                        }
                    }
                    else if (index >= 0 && updateAll)
                    {
                        UpdateCellViewsHolder(cell);
                    }
                    if (index >= 0)
                    {
                        active++;
                    }
                }
                group.NumActiveCells = active;
            }
            _VisibleItemsCount = shownGroups;
        }

        CellGroupViewsHolder<TCellVH> CreateGroup(int n)
        {
            var group = new CellGroupViewsHolder<TCellVH> { root = NewRect("CellGroup" + _VisibleItems.Count, _Params.content), ContainingCellViewsHolders = new TCellVH[n] };
            for (int j = 0; j < n; j++)
            {
                RectTransform cellRoot = _Params.cellPrefab != null
                    ? Instantiate(_Params.cellPrefab)
                    : NewRect("Cell", null);
                cellRoot.SetParent(group.root, false);
                cellRoot.localPosition = new Vector3(j * cellRoot.rect.width, 0f, 0f);
                cellRoot.gameObject.SetActive(false);
                var cell = new TCellVH();
                cell.Init(cellRoot, -1);
                group.ContainingCellViewsHolders[j] = cell;
            }
            return group;
        }

        static RectTransform NewRect(string name, Transform parent)
        {
            RectTransform rect = new GameObject(name).AddComponent<RectTransform>();
            if (parent != null)
            {
                rect.SetParent(parent, false);
            }
            return rect;
        }

        static RectTransform RectOf(Transform t)
        {
            return t as RectTransform ?? t.gameObject.AddComponent<RectTransform>();
        }
    }
}
