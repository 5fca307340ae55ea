/*
 * Keeps one cell per index of a list view and lets the onInitItem handler fill or create each one.
 * SetItemCount and UpdateItems pass each index's stored cell by ref and then store whatever the
 * handler leaves there. So a handler creates a cell once, when given null, and is handed it back
 * on later calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public class CTableCell
    {
        public int index;
        public RectTransform trans;

        public CTableCell(int index, RectTransform trans)
        {
            this.index = index;
            this.trans = trans;
        }
    }

    /// <summary>
    /// On a grid: onInitItem gets the kept cell for an index, or null for the handler to create one.
    /// </summary>
    public class CUITableView : MonoBehaviour
    {
        public delegate void OnInitItem(ref CTableCell cell, int index, int count);
        public event OnInitItem onInitItem;
        List<CTableCell> m_cells = new List<CTableCell>();

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public void SetItemCount(int count)
        {
            for (int i = 0; i < count; i++)
            {
                CTableCell cell = i < m_cells.Count ? m_cells[i] : null;
                // A handler must be attached, or the null event throws here. A smaller count
                // leaves the extra cells stored, and UpdateItems still visits them.
                onInitItem(ref cell, i, count);
                if (i < m_cells.Count)
                    m_cells[i] = cell;
                else
                    m_cells.Add(cell);
            }
        }

        public void UpdateItems()
        {
            for (int i = 0; i < m_cells.Count; i++)
            {
                CTableCell cell = m_cells[i];
                // Revisits every stored cell with the stored count, for when the data changed but
                // the count did not.
                onInitItem(ref cell, i, m_cells.Count);
                m_cells[i] = cell;
            }
        }
    }
}
