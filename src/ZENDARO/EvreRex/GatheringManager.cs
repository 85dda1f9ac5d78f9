/*
 * Turns pipe-separated text lines into rows and serves one field of a row per cell request.
 * Setting Items rebuilds the row list. Each line holds a left image index, two texts and a right
 * image index. Lines with fewer than four fields are reported in a message box and skipped, so row
 * indexes no longer match line numbers after a bad line. GatheringItem then picks the field named
 * by the item style's DisplayMember.
 */
using System;
using EvreRex.Common;
using System.Windows.Forms;
using System.Collections.Generic;

namespace EvreRex
{
    /// <summary>
    /// This class manages the gathering process of basic example of gathering items.
    /// </summary>
    internal class GatheringManager : IGatheringItem
    {
        private string[] m_rawItems;

        internal PngImageList m_ImageList;
        internal List<LiteRowItem> m_Rows = new List<LiteRowItem>();

        public GatheringManager()
        {
        }

        /// <summary>
        /// Gets or sets the raw items, that are used to compose rows.
        /// </summary>
        internal string[] Items
        {
            get
            {
                return m_rawItems;
            }
            set
            {
                m_rawItems = value;
                ConstructRows();
            }
        }

        private void ConstructRows()
        {
            m_Rows.Clear();
            for (int i = 0; i < m_rawItems.Length; i++)
            {
                LiteRowItem tmpLiteRowItem = GetLiteRowItem(m_rawItems[i]);
                if (tmpLiteRowItem.IsEmpty)
                {
                    MessageBox.Show("Wrong row num. " + i.ToString() + ".", "Wrong raw data format", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    continue;
                }
                m_Rows.Add(tmpLiteRowItem);
            }
        }

        private LiteRowItem GetLiteRowItem(string rawLiteRowItem)
        {
            // For example, "3|Alpha|Beta|5" gives left index 3, texts "Alpha" and "Beta", and
            // right index 5; fields past the fourth are ignored.
            string[] items = rawLiteRowItem.Split('|');
            LiteRowItem tmpLiteRowItem = new LiteRowItem();

            if (items.Length < 4)
            {
                return tmpLiteRowItem;
            }

            // A non-numeric index field makes Convert.ToInt32 throw, and the exception passes out
            // through ConstructRows and the Items setter.
            tmpLiteRowItem.LeftImageIndex = Convert.ToInt32(items[0]);
            tmpLiteRowItem.Text1 = items[1];
            tmpLiteRowItem.Text2 = items[2];
            tmpLiteRowItem.RightImageIndex = Convert.ToInt32(items[3]);
            tmpLiteRowItem.IsEmpty = false;
            return tmpLiteRowItem;
        }

        public void GatheringItem(out RowItem anItem, int index, ItemStyle anItemStyle, bool aIsRowSelected)
        {
            anItem = new RowItem();

            // The out parameter is already assigned, so an index past the row list yields a
            // RowItem without data.
            if (index >= m_Rows.Count)
            {
                return;
            }

            // A DisplayMember that is not one of these four strings leaves Data unset.
            switch (anItemStyle.DisplayMember as string)
            {
                case "LeftImage":
                    anItem.Data = m_Rows[index].LeftImageIndex;
                    break;
                case "Text1":
                    anItem.Data = m_Rows[index].Text1;
                    break;
                case "Text2":
                    anItem.Data = m_Rows[index].Text2;
                    break;
                case "RightImage":
                    anItem.Data = m_Rows[index].RightImageIndex;
                    break;
            }
        }



    }

}
