using System;
using System.Collections.Generic;

namespace ZENDARO.Core
{
	/// <summary>
	/// One line of debug text together with a flag that says whether it is shown.
	/// </summary>
	public class TraceItem
	{
		private string s;
		private bool t;

		public string Text
		{
			get { return s; }
			set { this.s = value; }
		}

		public bool IsOn
		{
			get { return t; }
			set { this.t = value; }
		}
	}

    ///Very handy class to debug trace raw text to UI
    ///
    public class DebugStr
    {
        /// <summary>
        /// The list is created on the first call to Instance and holds ten lines, indices 0 to 9.
        /// It is never replaced after that.
        /// </summary>
        private static List<TraceItem> items = null; 
        
        /// <summary>
        /// Provide a list of singletons
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<TraceItem> Instance()
        {
            // The list is created on demand with no locking, so every writer calls Instance first.
            if (null == items)
            {
                items = new List<TraceItem>();
                for (int i = 0; i < 10; i++)
                {
                    // Each line starts empty and hidden.
                    items.Add(new TraceItem { IsOn = false, Text = "" });
                }
            }
            return items; 
        }

        /// <summary>
        /// write the raw text to Index of text box
        /// </summary>
        /// <param name="content">raw text</param>
        /// <param name="index">index of text box</param>
        public static void WriteString(string content, int index)
        {
            Instance();
            // An index above 9 is ignored without an error. A negative index reaches the List
            // indexer and throws ArgumentOutOfRangeException.
            if (index > items.Count - 1) return;
            items[index].Text = content;
            // Writing a line always makes it visible.
            items[index].IsOn = true;
        }

        /// <summary>
        /// Write the raw text to Index of text box, and Display will be controlled by the second parameter
        /// </summary>
        /// <param name="content"></param>
        /// <param name="index"></param>
        /// <param name="isShow"></param>
        public static void WriteString(string content, int index, bool isShow)
        {
            Instance();
            // Same bounds rule as the two-argument overload.
            if (index > items.Count - 1) return;
            items[index].Text = content;
            items[index].IsOn = isShow;
        }

        /// <summary>
        /// Clear all text box of debug string
        /// </summary>
        public static void Clear()
        {
            Instance();
            // The ten lines stay in the list. Only their text and visibility are reset.
            foreach (var item in items)
            {
                item.Text = "";
                item.IsOn = false;
            }
        }
    }
}
