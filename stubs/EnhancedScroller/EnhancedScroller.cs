// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): a list view whose cells come from its delegate.
// Cells inside the viewport (the scroller's RectTransform size along its direction; all cells when it has none)
// are active; cells that leave it are recycled. A drag is ScrollPosition moved, then EndDrag.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public string cellIdentifier;
		[NonSerialized] public int dataIndex;
		public virtual void RefreshCellView() { }
	}

	public enum ScrollDirectionEnum { Vertical, Horizontal }

	public class EnhancedScroller : MonoBehaviour
	{
		public ScrollDirectionEnum scrollDirection;
		public Action<int> DragEndEvent;
		readonly List<EnhancedScrollerCellView> active = new List<EnhancedScrollerCellView>(), recycled = new List<EnhancedScrollerCellView>();
		RectTransform container;
		float[] offsets = { 0f };
		float position;

		public IEnhancedScrollerDelegate Delegate { get; set; }
		public List<EnhancedScrollerCellView> activeCellViews { get { return active; } }
		public int NumberOfCells { get { return offsets.Length - 1; } }
		public float ScrollPosition { get { return position; } set { position = value; Layout(); } }
		float Viewport
		{
			get
			{
				var r = transform as RectTransform;
				return r == null ? float.PositiveInfinity : scrollDirection == ScrollDirectionEnum.Vertical ? r.rect.height : r.rect.width;
			}
		}
		RectTransform Container
		{
			get
			{
				if (container == null)
				{
					container = (RectTransform)new GameObject("Container", typeof(RectTransform)).transform;
					container.SetParent(transform, false);
				}
				return container;
			}
		}

		public void ReloadData(float scrollPositionFactor = 0f)
		{
			foreach (var c in active) Recycle(c);
			active.Clear();
			int count = Delegate != null ? Delegate.GetNumberOfCells(this) : 0;
			offsets = new float[count + 1];
			for (int i = 0; i < count; i++) offsets[i + 1] = offsets[i] + Delegate.GetCellViewSize(this, i);
			float vp = Viewport;
			position = float.IsInfinity(vp) ? 0f : scrollPositionFactor * Mathf.Max(0f, offsets[count] - vp);
			Layout();
		}

		// Scrolls so that the cell of that data index sits in the middle of the viewport.
		public void JumpTo(int dataIndex)
		{
			if (NumberOfCells == 0) return;
			int i = Mathf.Clamp(dataIndex, 0, NumberOfCells - 1);
			float vp = Viewport;
			ScrollPosition = float.IsInfinity(vp) ? 0f : (offsets[i] + offsets[i + 1] - vp) / 2f;
		}

		// The player lets go of a drag: the cell under the middle of the viewport is centred and reported.
		public void EndDrag()
		{
			if (NumberOfCells == 0) return;
			float vp = Viewport, middle = position + (float.IsInfinity(vp) ? 0f : vp / 2f);
			int i = 0;
			while (i < NumberOfCells - 1 && offsets[i + 1] <= middle) i++;
			JumpTo(i);
			DragEndEvent?.Invoke(i);
		}

		public void RefreshActive() { foreach (var c in active.ToArray()) c.RefreshCellView(); }

		// Gives a recycled cell made from that prefab, or a new one under the scroller's container.
		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			var c = recycled.Find(r => r && r.cellIdentifier == cellPrefab.cellIdentifier);
			if (c) recycled.Remove(c);
			else c = Instantiate(cellPrefab, Container, false);
			c.gameObject.SetActive(true);
			return c;
		}

		void Recycle(EnhancedScrollerCellView c) { if (!c) return; c.gameObject.SetActive(false); recycled.Add(c); }

		void Layout()
		{
			bool vertical = scrollDirection == ScrollDirectionEnum.Vertical;
			float end = position + Viewport;
			active.RemoveAll(c =>
			{
				bool leave = !c || c.dataIndex >= NumberOfCells || offsets[c.dataIndex + 1] <= position || offsets[c.dataIndex] >= end;
				if (leave) Recycle(c);
				return leave;
			});
			for (int i = 0; i < NumberOfCells; i++)
				if (offsets[i + 1] > position && offsets[i] < end && !active.Exists(c => c.dataIndex == i))
				{
					var c = Delegate.GetCellView(this, i, i);
					c.dataIndex = i;
					c.transform.localPosition = vertical ? new Vector3(0f, -offsets[i], 0f) : new Vector3(offsets[i], 0f, 0f);
					active.Add(c);
				}
			active.Sort((a, b) => a.dataIndex.CompareTo(b.dataIndex));
			Container.localPosition = vertical ? new Vector3(0f, position, 0f) : new Vector3(-position, 0f, 0f);
		}
	}
}
