/*
 * Drives a paged grid of gift cells that shows two rows at a time. RefreshGiftCells stores the
 * source list, resets the static hover and selection state on GiftCellViewHolder and raises a
 * flag. The next Update then scrolls to the start and rebuilds Data, whose entries CreateNewModel
 * takes from that list. Each frame, Update shows only the cells in the current two-row window,
 * clears the toggles when the selected index is outside it, and places a name and price panel
 * beside the hovered cell. ScrollToNextLine and ScrollToPreviewsLine move the window one row and
 * keep IsTop and IsBottom in step.
 */
using frame8.ScrollRectItemsAdapter.Util.GridView;
using frame8.ScrollRectItemsAdapter.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ValleTra.ThreeD
{
	public class GiftItemsGridAdapter
        : GridAdapter<GridParams, GiftCellViewHolder>
		, ILazyListSimpleDataManager<GiftGivingWidgetModel.IGiftData>
	{
		private List<GiftGivingWidgetModel.IGiftData> _CellDatas = null;


		private bool _NeedRefresh = false;

		// this is for scroll pagination
		private int _CurrentIndex = 0;

        private bool _IsShowItemDesc = false;
		private GameObject _CellItemDesc = null;
		private Text _CellItemName = null;
		private Text _CellItemPrice = null;
		private GiftCellViewHolder _CurrentOverCell = null;
        private ToggleGroup _ToggleGroup;

        public bool IsTop = false;
        public bool IsBottom = false;

		public LazyList<GiftGivingWidgetModel.IGiftData> Data {
			get;
			private set;
		}

		/// <summary>
		/// 当前选中Cell的数据Model
		/// <para>如果没有选择,返回null</para>
		/// </summary>
		public GiftGivingWidgetModel.IGiftData CurrentSelectedCellModel {
			// Returns null when nothing is selected or when the selected ItemIndex is outside
			// Data, which can happen after the list is replaced with a shorter one.
			get {
				if (GiftCellViewHolder.SSelectedCellViewHolder == null)
					return null;
				if (GiftCellViewHolder.SSelectedCellViewHolder.ItemIndex < 0
				    || GiftCellViewHolder.SSelectedCellViewHolder.ItemIndex >= Data.Count)
					return null;
				return Data [GiftCellViewHolder.SSelectedCellViewHolder.ItemIndex];
			}
		}

		protected override void Awake() {
			Data = new LazyList<GiftGivingWidgetModel.IGiftData> (
				CreateNewModel
			);

			// The three lookups need siblings named "itemDesc", "itemDesc/NameText" and
			// "itemDesc/NumberText" under the parent; if one is missing, Awake throws before
			// base.Awake runs.
			_CellItemDesc = transform.parent.Find("itemDesc").gameObject;
			_CellItemName = transform.parent.Find("itemDesc/NameText").GetComponent<Text>();
			_CellItemPrice = transform.parent.Find("itemDesc/NumberText").GetComponent<Text>();
			_CellItemDesc.SetActive (false);

            _ToggleGroup = transform.Find("Viewport/Content").GetComponent<ToggleGroup>();

			base.Awake ();
		}
		// Use this for initialization
		protected override void Start () {
			base.Start ();
		}
		protected override void OnDestroy () {
			base.OnDestroy ();
			if (Data != null) {
				Data.Clear();
				Data = null;
			}

			if (_CellDatas != null) {
                _CellDatas.Clear();
                _CellDatas = null;
			}
		}

		public override void Refresh (bool contentPanelEndEdgeStationary, bool keepVelocity = false) {
			// The base layout sizes its cells from _CellsCount, so it is set from Data first.
			_CellsCount = Data.Count;
			base.Refresh (contentPanelEndEdgeStationary, keepVelocity);
		}

		#region implementing required CellView pattern
		// Here you'll initialize you cellViewsHolder.views and define what they represent
		protected override void UpdateCellViewsHolder(GiftCellViewHolder viewsHolder) {
			// Data was built with CreateNewModel as its factory, so this index is resolved against
			// _CellDatas.
			var model = Data [viewsHolder.ItemIndex];
            viewsHolder.UpdateViews (model);
		}

		protected override void OnBeforeRecycleOrDisableCellViewsHolder(GiftCellViewHolder viewsHolder, int newItemIndex) {
			viewsHolder.OnBeforeRecycled ();

            // Recycled cells start hidden; the window check in Update turns them back on.
            viewsHolder.root.gameObject.SetActive(false);
		}

		#endregion

        #region custom methods

        protected override void Update()
        {
            base.Update();   

            if ( _CellDatas != null )
            {
                if ( _NeedRefresh )
                {
                    // The view returns to the top to match the _CurrentIndex of 0 that
                    // RefreshGiftCells set.
                    ScrollTo(0);
                    this.LazySetNewItems(_CellDatas.Count);
                    Refresh();
                    _NeedRefresh = false;

                    IsTop = true;
                    IsBottom = false;
                }
            }

            // Stays true only while the selected index lies outside the visible window; in that
            // case all toggles are switched off below.
            bool cellSelected = true;
            for ( int i = 0; i < _VisibleItemsCount; i++ )
            {
                var visibleEx = _VisibleItems[i];
                GiftCellViewHolder[] scrollRectItems = visibleEx.ContainingCellViewsHolders;
                for ( int j = 0; j < visibleEx.NumActiveCells; j++ )
                {
                    GiftCellViewHolder cell = scrollRectItems[j];
                    var serialNum = cell.ItemIndex;

                    // With 4 cells per row and _CurrentIndex 4, indices 4 to 11 stay active and
                    // all others are hidden.
                    if ( serialNum >= _CurrentIndex && serialNum < ( _CurrentIndex + _Params.numCellsPerGroup * 2 ))
                    {
                        if ( serialNum == GiftCellViewHolder.SSelectedCellIndex )
                        {
                            cellSelected = false;
                        }

                        if (!cell.root.gameObject.activeSelf)
                        {
                            cell.root.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (cell.root.gameObject.activeSelf)
                        {
                            cell.root.gameObject.SetActive(false);
                        }
                    }
                }
            }


            if ( cellSelected && _ToggleGroup != null )
            {
                _ToggleGroup.SetAllTogglesOff();
            }

            UpdateOverCellDesc();
        }

		private void RefreshItemDesc(Vector3 pos, GiftGivingWidgetModel.IGiftData model)
		{
			_CellItemDesc.GetComponent<RectTransform> ().position = pos;
			_CellItemName.text = model.GetName();
			_CellItemPrice.text = model.GetPrice().ToString();
		}

		private void UpdateOverCellDesc()
		{
			if (GiftCellViewHolder.SOverCellViewHolder != null ) {
				_IsShowItemDesc = true;
				if (_CellItemDesc != null) {
					if (!_CellItemDesc.activeSelf) {
						_CellItemDesc.SetActive (true);
					}

					// The panel is moved and its text rewritten only when the hovered cell
					// changes, not on every frame.
					if (_CurrentOverCell != GiftCellViewHolder.SOverCellViewHolder) {
						_CurrentOverCell = GiftCellViewHolder.SOverCellViewHolder;
						// Puts the panel at the cell's position, moved right by half the cell
						// width less 0.02.
						var itemPos = GiftCellViewHolder.SOverCellViewHolder.root.position + new Vector3 (GiftCellViewHolder.SOverCellViewHolder.root.rect.width / 2f - 0.02f, 0f, 0f);
                        try
                        {
                            // The hovered cell may still carry an index from before a list change,
                            // so it is checked against Data.
                            if (GiftCellViewHolder.SOverCellViewHolder.ItemIndex >= 0
                                && GiftCellViewHolder.SOverCellViewHolder.ItemIndex < Data.Count)
                            {
                                RefreshItemDesc(itemPos, Data[GiftCellViewHolder.SOverCellViewHolder.ItemIndex]);
                            }
                        }
                        catch(Exception)
                        {

                        }
                    }
				}

			} else {
				_CurrentOverCell = null;
				// _IsShowItemDesc makes sure the panel is hidden once, on the frame the hover
				// ends.
				if (_IsShowItemDesc) {
					_IsShowItemDesc = false;
					if (_CellItemDesc != null) {
						_CellItemDesc.SetActive (false);
					}
				}
			}
		}

		private GiftGivingWidgetModel.IGiftData CreateNewModel( int index )
		{
			GiftGivingWidgetModel.IGiftData sourceData = _CellDatas[index];
			// The same source object is returned cast to its concrete type; a cast that does not
			// match throws InvalidCastException.
			if ( sourceData.IsPackageGift() )
            {
                return (GiftGivingWidgetModel.PackageGiftData)sourceData;
            }
            return (GiftGivingWidgetModel.GiftData)sourceData;
        }

        public void RefreshGiftCells( List<GiftGivingWidgetModel.IGiftData> cellDatas )
        {
			// The rebuild is left to the next Update; here only the window, the static hover and
			// selection state and the edge flags are reset.
			this._CurrentIndex = 0;
            _CellDatas = cellDatas;
            _NeedRefresh = true;
            GiftCellViewHolder.SOverCellViewHolder = null;
            GiftCellViewHolder.SSelectedCellViewHolder = null;
            GiftCellViewHolder.SSelectedCellIndex = 0;
            GiftCellViewHolder.SIsDefaultSelected = true;

            IsTop = true;
			// With 4 per row, a list of 8 items fits in the first window, so IsBottom starts true;
			// 9 items make it false.
			IsBottom = cellDatas.Count <= _Params.numCellsPerGroup * 2;

            // Tells the GiftGiving widget, under LanlarioGiftSelected with no payload, that the
            // selection was reset.
            WidgetCtrlManager.GetInstance().SendMessageToWidget(WidgetType.GiftGiving, new WidgetMessageData(WidgetType.GiftGiving, WidgetMessageKey.LanlarioGiftSelected, null));
        }

        public void ScrollToPreviewsLine()
        {
			if (_CurrentIndex == 0) {
				return;
			}

			// Goes back one row and clamps at 0. For example, with 4 per row a start of 4 goes to
			// 0 and sets IsTop.
			_CurrentIndex -= _Params.numCellsPerGroup;

			if (_CurrentIndex < 0) {
				_CurrentIndex = 0;
			}

            if (_CurrentIndex == 0)
            {
                IsTop = true;
            }
			IsBottom = false;

			ScrollTo (_CurrentIndex);
        }

        public void ScrollToNextLine()
        {
			int tempIndex = _CurrentIndex + _Params.numCellsPerGroup;
			// Does not page down when the two rows from the current start already reach the end.
			// Example: 4 per row and 9 items allow starts 0 and 4.
			if( tempIndex >= (Data.Count - _Params.numCellsPerGroup) )
			{
				return;
			}

			_CurrentIndex = tempIndex;

            // Continuing the example in the comment above: moving from 0 to 4 gives 4 + 4 >= 9 -
            // 4, so IsBottom is set at the last allowed start.
            if ( _CurrentIndex + _Params.numCellsPerGroup >= ( Data.Count - _Params.numCellsPerGroup ) )
			{
                IsBottom = true;
			}
            IsTop = false;

			ScrollTo (_CurrentIndex);
        }

        #endregion
    }
}
