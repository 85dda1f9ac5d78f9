using System.Windows.Forms;
using System.Collections.Generic;
using System;
using System.Threading;
using System.Drawing;


namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// TextContactsList.
	/// </summary>
	public class TextContactsList : SlidingListControl
	{
		public TextContactsList ()
		{
			this.LoadData ();
		}
		#region SlidingListControl Members

		public event EventHandler StandardModeSelected;

		public override void LoadData ()
		{
			// Note: Load the data into a new background thread
			Thread thread = new Thread
				(
					new ThreadStart
					(
						delegate
						{
							// Show the waiting cursor to the user while initializing data
							this.Invoke (new UIThreadDelegate (this.ShowWaitingCursor));

							// Set before the list is replaced, so ScrollItems cannot move
							// half-built items.
							this._IsDataLoading = true;

							int item_height = 19;

							var itemSize = new Size (480, item_height);

							this.internalDataList = new List<ISlidingListItem> ();

							SlidingPanel_TranslateY = 0;
							isMainPressed = false;

							for (int i = 0; i < 16; i++)
							{
								ISlidingListItem item = new TextContact ();
								item.Size = itemSize;
								item.Name = "                       ";
								// Rows are stacked with no gap: row i sits at y = 19 × i, so the
								// last of 16 rows ends at 304.
								item.Location = new Point (0, internalDataList.Count * itemSize.Height);
								internalDataList.Add (item);

								// Ends up as the bottom of the last row, which is the total
								// content height used by the scroll limits.
								SlidingPanel_Height = item.Rectangle.Bottom;
							}

							// Invalidate to force a new Paint on the UI Thread
							this.Invoke (new UIThreadDelegate (this.CustomInvalidate));

							this._IsDataLoading = false;

							// Restore the normal cursor mode
							this.Invoke (new UIThreadDelegate (this.HideWaitingCursor));
						}
					)
				);
			// A background thread does not keep the process alive if the form closes while
			// loading.
			thread.IsBackground = true;
			thread.Start ();
		}
		#endregion

		private void HideWaitingCursor ()
		{
			Cursor.Current = Cursors.Default;
		}

		private void ShowWaitingCursor ()
		{
			Cursor.Current = Cursors.WaitCursor;
		}
	}
}
