/*
 * Shows inspection results as a touch list with one header row and zone rows (Core, Cladding,
 * Adhesive, Contact), each with seven text cells over a background rectangle. Assigning ItemList
 * rebuilds one list row per item. The list then pulls each cell's text through the gathering
 * event, which reads the item at that row index and chooses a field by the cell style's name.
 * UpdateRow rewrites one item and its list row under the same lock the rebuild uses. AllignRows
 * recomputes column positions from the control width, but only while IsActive is set and only when
 * the width has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using EvreRex;
using ZENDARO.VIP.App;
using RowStyle = EvreRex.RowStyle;
using Alignment = EvreRex.Common.Layout.Alignment;


namespace ZENDARO.Gui.VIP.VIPDisplay
{
	public class InspectionResultTable : UserControl
	{
		/// <summary>
		/// Row i of touchList1 shows _itemList[i], because GatheringItem looks items up by row
		/// index. Null means the table has no rows.
		/// </summary>
		private List<InspectionResultRowItem> _itemList = null;
		/// <summary>
		/// Held while the rows are rebuilt and while a single row is replaced.
		/// </summary>
		private readonly Object _rowUpdateLock = new Object();
		/// <summary>
		/// Holds one entry per column, keyed by VIPItemStyle. It stays null until the first active
		/// AllignRows, which fills it before UpdateRowItemMargin reads it.
		/// </summary>
		private Dictionary<VIPItemStyle, VIPTableRowMargin> _rowMarginDictionary = null;
		/// <summary>
		/// Starts at 0, so the first active call at any nonzero width aligns the columns.
		/// </summary>
		private int _currentWidth = 0;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Created in InitializeComponent. Its RowStyles are added in the order Header, Core,
		/// Cladding, Adhesive, Contact, and both AllignRows and the row type casts rely on that
		/// order.
		/// </summary>
		private TouchList touchList1;

		public InspectionResultTable()
		{
            // These are static defaults for every Row and are set before any rows are created.
            Row.DefaultNormalRowStyle = 0;
            Row.DefaultSelectedRowStyle = 0;
			// This must run before the rebuild below, because it creates touchList1.
			InitializeComponent();
			// _itemList is still null here, so this only clears the rows and sets the selection.
			ReCreateTouchListRows();
			// -1 starts with no row selected.
			touchList1.SelectedIndex = -1;
		}

		/// <summary>
		/// Gibt an, ob die Resultattabelle aktiv ist. Anderenfalls wird das Alligning nicht durchgeführt (bei Performanceproblemen)
		/// </summary>
		public bool IsActive { get; set; }

		/// <summary>
		/// Muss aufgerufen werden, sobald der Inspektionsbildschirm aufgebaut wird, um sicherzustellen,
		/// dass die Spalten korrekt ausgerichtet sind.
		/// </summary>
		public void AllignRows()
		{
			// IsActive defaults to false, so the designer margins stay in place until a caller
			// sets it.
			if (!IsActive)
				return;

			// _currentWidth is only updated here. While IsActive is false the width is not
			// recorded, so the first active call still realigns.
			if (_currentWidth == this.Width)
				return;
			
			_currentWidth = this.Width;
			// The dictionary has to be filled before the style loops below read from it.
			UpdateTableRowMargin(_currentWidth);
			
			// These indices rely on the order in which InitializeComponent adds the row styles.
			RowStyle rs = touchList1.RowStyles[0]; //"Header"
			// The margins are written onto the style objects, so every row using that style shifts
			// at once.
			UpdateRowItemMargin(rs);

			rs = touchList1.RowStyles[1]; //"Core"
			UpdateRowItemMargin(rs);

			rs = touchList1.RowStyles[2]; //"Cladding"
			UpdateRowItemMargin(rs);

			rs = touchList1.RowStyles[3]; //"Adhesive"
			UpdateRowItemMargin(rs);

			rs = touchList1.RowStyles[4]; //"Contact"
			UpdateRowItemMargin(rs);
		}

		/// <summary>
		/// UpdatedTableRowMargin()
		/// </summary>
		/// <param name="width"></param>
		private void UpdateTableRowMargin(int width)
		{
			// Clearing on later calls prevents Add below from throwing on keys that already exist.
			if (_rowMarginDictionary == null)
				_rowMarginDictionary = new Dictionary<VIPItemStyle,VIPTableRowMargin>();
			else
				_rowMarginDictionary.Clear();


			//TableRowMargin für Zonenbezeichnung
			int defColWidth = width / 8;
			// Each cell is placed by a left and right margin within the full row width. Worked for
			// width 700: column 87, wide column 87 + 29 = 116; ZoneName runs 2..116 with
			// MarginRight 700 - 116 - 5 = 579.
			int ml = 2;  //MarginLeft
			// ZoneName, Diameter and DefectArea are the wide columns. A width under 8 makes
			// defColWidth 0, so every column is 0 wide, and at width 0 every computed right margin
			// is -5.
			int currWidth = defColWidth + defColWidth / 3;
			int mr = width - currWidth - 5; //MarginRight
			// Only MarginLeft and MarginRight are copied to the cell styles later. Width is used
			// here only to sum up the next column's left margin.
			VIPTableRowMargin rmz = new VIPTableRowMargin(VIPItemStyle.ZoneName) { MarginLeft = ml, Width = currWidth, MarginRight = mr };
			_rowMarginDictionary.Add(VIPItemStyle.ZoneName, rmz);


			//TableRowMargin für Diameter
			ml = rmz.Width;
			currWidth = defColWidth + defColWidth / 3;
			// Each left margin is the sum of the widths before it. Diameter starts at 116 with
			// MarginRight 700 - 116 - 116 - 5 = 463.
			mr = width - currWidth - ml - 5; //MarginRight
			VIPTableRowMargin rmd = new VIPTableRowMargin(VIPItemStyle.Diameter) { MarginLeft = ml, Width = currWidth, MarginRight = mr };
			_rowMarginDictionary.Add(VIPItemStyle.Diameter, rmd);


			//TableRowMargin für Defects
			ml = rmz.Width + rmd.Width;
			// Defects, Counts, Scratches and ScratchCount get the plain base width, 87 at width
			// 700.
			currWidth = defColWidth;
			// At width 700, Defects starts at 232 with MarginRight 700 - 87 - 232 - 5 = 376.
			mr = width - currWidth - ml - 5; //MarginRight
			VIPTableRowMargin rmdf = new VIPTableRowMargin(VIPItemStyle.Defects) { MarginLeft = ml, Width = currWidth, MarginRight = mr };
			_rowMarginDictionary.Add(VIPItemStyle.Defects, rmdf);

			//TableRowMargin für Counts
			ml = rmz.Width + rmd.Width + rmdf.Width;
			currWidth = defColWidth;
			// At width 700, Counts starts at 319 with MarginRight 294.
			mr = width - currWidth - ml - 5; //MarginRight
			VIPTableRowMargin rmc = new VIPTableRowMargin(VIPItemStyle.DefectCount) { MarginLeft = ml, Width = currWidth, MarginRight = mr };
			_rowMarginDictionary.Add(VIPItemStyle.DefectCount, rmc);

			//TableRowMargin für Defectarea
			ml = rmz.Width + rmd.Width + rmdf.Width + rmc.Width;
			currWidth = defColWidth + defColWidth / 3;
			// At width 700, DefectArea starts at 406 with MarginRight 700 - 116 - 406 - 5 = 173.
			mr = width - currWidth - ml - 5; //MarginRight
			VIPTableRowMargin rmda = new VIPTableRowMargin(VIPItemStyle.DefectArea) { MarginLeft = ml, Width = currWidth, MarginRight = mr };
			_rowMarginDictionary.Add(VIPItemStyle.DefectArea, rmda);

			//TableRowMargin für Scratches
			ml = rmz.Width + rmd.Width + rmdf.Width + rmc.Width + rmda.Width;
			currWidth = defColWidth;
			// At width 700, Scratches starts at 522 with MarginRight 86.
			mr = width - currWidth - ml - 5; //MarginRight
			VIPTableRowMargin rmsc = new VIPTableRowMargin(VIPItemStyle.Scratches) { MarginLeft = ml, Width = currWidth, MarginRight = mr };
			_rowMarginDictionary.Add(VIPItemStyle.Scratches, rmsc);

			//TableRowMargin für ScratchCount
			ml = rmz.Width + rmd.Width + rmdf.Width + rmc.Width + rmda.Width + rmsc.Width;
			currWidth = defColWidth;
			// The last column keeps a fixed right margin of 2 instead of width - ml - 5. At width
			// 700 it starts at 609, so 3 × 116 + 4 × 87 = 696 of 700 is used.
			mr = 2; //MarginRight
			VIPTableRowMargin rmsco = new VIPTableRowMargin(VIPItemStyle.ScratchesCount) { MarginLeft = ml, Width = currWidth, MarginRight = mr };
			_rowMarginDictionary.Add(VIPItemStyle.ScratchesCount, rmsco);

		}

		/// <summary>
		/// Zeichnet die Tabelle neu
		/// </summary>
		private void RefreshTouchList()
		{
			// This is skipped when there is only a header row or no rows.
			if (touchList1.Rows != null && touchList1.Rows.Count > 1)
			{
				touchList1.Refresh();
			}
		}

		/// <summary>
		/// UpdateRowItemMargin()
		/// </summary>
		/// <param name="rs"></param>
		private void UpdateRowItemMargin(RowStyle rs)
		{
			string dp = "";
				
			// Inside this class it is called only from AllignRows after UpdateTableRowMargin, so
			// the dictionary holds all seven keys and the indexers below find them.
			foreach (ItemStyle item in rs.ItemStyles)
			{
				if (item is ItemStyleText)
				{
					dp = (item as ItemStyleText).DisplayMember;
					// These strings must match the DisplayMember values set in
					// InitializeComponent. An unmatched item keeps its designer margins, which
					// assume a 700-pixel width.
					switch(dp)
					{
						case "ZoneName":
							(item as ItemStyleText).MarginLeft = _rowMarginDictionary[VIPItemStyle.ZoneName].MarginLeft;
							(item as ItemStyleText).MarginRight = _rowMarginDictionary[VIPItemStyle.ZoneName].MarginRight;
							break;
						case "Diameter":
							(item as ItemStyleText).MarginLeft = _rowMarginDictionary[VIPItemStyle.Diameter].MarginLeft;
							(item as ItemStyleText).MarginRight = _rowMarginDictionary[VIPItemStyle.Diameter].MarginRight;
							break;
						case "Defects":
							(item as ItemStyleText).MarginLeft = _rowMarginDictionary[VIPItemStyle.Defects].MarginLeft;
							(item as ItemStyleText).MarginRight = _rowMarginDictionary[VIPItemStyle.Defects].MarginRight;
							break;
						// The "Counts" display member maps to the DefectCount key, and
						// "ScratchCount" below maps to ScratchesCount.
						case "Counts":
							(item as ItemStyleText).MarginLeft = _rowMarginDictionary[VIPItemStyle.DefectCount].MarginLeft;
							(item as ItemStyleText).MarginRight = _rowMarginDictionary[VIPItemStyle.DefectCount].MarginRight;
							break;
						case "DefectArea":
							(item as ItemStyleText).MarginLeft = _rowMarginDictionary[VIPItemStyle.DefectArea].MarginLeft;
							(item as ItemStyleText).MarginRight = _rowMarginDictionary[VIPItemStyle.DefectArea].MarginRight;
							break;
						case "Scratches":
							(item as ItemStyleText).MarginLeft = _rowMarginDictionary[VIPItemStyle.Scratches].MarginLeft;
							(item as ItemStyleText).MarginRight = _rowMarginDictionary[VIPItemStyle.Scratches].MarginRight;
							break;
						case "ScratchCount":
							(item as ItemStyleText).MarginLeft = _rowMarginDictionary[VIPItemStyle.ScratchesCount].MarginLeft;
							(item as ItemStyleText).MarginRight = _rowMarginDictionary[VIPItemStyle.ScratchesCount].MarginRight;
					    	break;
					}
				}
				else if (item is ItemStyleRectangle)
				{
					(item as ItemStyleRectangle).MarginLeft = 0;
					(item as ItemStyleRectangle).MarginRight = 0;
				}
			}
		}

		/// <summary>
		/// Kreiert die Anzahl der TouchListRows anhand die Datenquelle _itemList
		/// </summary>
		private void ReCreateTouchListRows()
		{
			// -1 clears any selection after the rebuild.
			ReCreateTouchListRows(-1);
		}

		/// <summary>
		/// Kreiert die Anzahl der TouchListRows anhand die Datenquelle _itemList
		/// </summary>
		private void ReCreateTouchListRows(int index)
		{

			lock(_rowUpdateLock)
			{
				// Rows are cleared even when the list is null, so assigning null leaves an empty
				// table.
				ClearRows();	
				if (_itemList != null)
				{
					int normalRowType;
					int selectedRowType;
					
					Row r;
					foreach (InspectionResultRowItem item in this._itemList)
					{
						// The enum value is passed as the row style index. ItemStyleType values
						// must follow the order of touchList1.RowStyles: Header, Core, Cladding,
						// Adhesive, Contact.
						normalRowType = (int)item.RowType;
						selectedRowType = (int)item.SelectedRowType;
						
						// A non-selectable row uses its normal style for both states and refuses
						// selection.
						if (item.IsSelectable == true)
							r = new Row(normalRowType, selectedRowType);
						else
							r = new Row(normalRowType, normalRowType) {IsSelectable = false};

						// A row stores only style indices. Its text is fetched later by
						// GatheringItem using the row's position, so the list order must match the
						// row order.
						touchList1.Rows.Add(r);
					}
				}

				// The selection is set after the rows exist. The value -1 leaves no row selected.
				touchList1.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Löscht die TouchListRows
		/// </summary>
		private void ClearRows()
		{
			if (touchList1 != null && touchList1.Rows != null)
				touchList1.Rows.Clear();
		}

		/// <summary>
		/// ItemList
		/// </summary>
		public List<InspectionResultRowItem> ItemList
		{
			get { return _itemList;  }
			// Assigning the same list again skips the Clear and only rebuilds the rows, for
			// example after the caller has added items to it.
			set 
			{ 
				// This clears the previously assigned list object itself, not a copy, so a caller
				// must not keep using the old list.
				if (_itemList != null && !ReferenceEquals(_itemList, value))
				{
					_itemList.Clear();
					_itemList = null;
				}
				
				_itemList = value; 
				ReCreateTouchListRows(); //TouchListRows neu erzeugen
			}
		}

		/// <summary>
		/// UpdateRow()
		/// </summary>
		/// <param name="item"></param>
		/// <param name="index"></param>
		public void UpdateRow(InspectionResultRowItem item, int index)
		{
			// With no list, the update is dropped. The index must lie in 0..Count-1, or the List
			// indexer throws before any field or row changes.
			if (_itemList == null)
				return;

			// This shares the lock with ReCreateTouchListRows, so a rebuild and a row update never
			// interleave.
			lock(_rowUpdateLock)
			{
				//_itemList bearbeiten
				_itemList[index].ZoneName = item.ZoneName;
				// Fields are copied into the stored item, so the list keeps its own object and the
				// passed item is not stored.
				_itemList[index].Diameter = item.Diameter;
				_itemList[index].DefectCount = item.DefectCount;
				_itemList[index].Defects = item.Defects;
				_itemList[index].DefectArea = item.DefectArea;
				_itemList[index].Scratches = item.Scratches;
				_itemList[index].ScratchCount = item.ScratchCount;
				_itemList[index].DefectsValue = item.DefectsValue;
				_itemList[index].ScratchesValue = item.ScratchesValue;
				_itemList[index].RowIndex = item.RowIndex;
				_itemList[index].IsSelectable = item.IsSelectable;
				_itemList[index].RowType = item.RowType;
				_itemList[index].SelectedRowType = item.SelectedRowType;

				//Touchlist-Row updaten
				touchList1.Rows.RemoveAt(index);

				int normalRowType = (int)item.RowType;
				int selectedRowType = (int)item.SelectedRowType;
				Row r;
				if (item.IsSelectable == true)
					r = new Row(normalRowType, selectedRowType);
				else
					r = new Row(normalRowType, normalRowType) { IsSelectable = false };
				
				touchList1.Rows.Insert(index, r);
                // The text is gathered again on redraw, so the new field values appear once the
                // list refreshes.
                touchList1.ForceRefresh();
			}
		}

		/// <summary>
		/// touchList1_GatheringItemEvent
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
		{
			RowItem item;
			// The list raises this event for each cell it draws, with the row index and the cell's
			// style. The returned item supplies the content.
			GatheringItem(out item, args.RowIndex, args.RowItemStyle);
			args.Item = item;
		}

		/// <summary>
		/// GatheringItem()
		/// </summary>
		/// <param name="anItem"></param>
		/// <param name="aRowIndex"></param>
		/// <param name="aRowItemStyle"></param>
		private void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle)
		{
			// An out-of-range index or a missing list yields an empty item instead of throwing.
			if (_itemList == null || aRowIndex < 0 || aRowIndex >= _itemList.Count)
			{
				anItem = new RowItem();
				return;
			}
			
			if (aRowItemStyle is ItemStyleText)
			{
				string rvalue = ""; //Standardwert
				// The row index doubles as the list index, so rows and items must stay in the same
				// order.
				InspectionResultRowItem item = _itemList[aRowIndex];
				// This switches on the style Name, not on DisplayMember. In InitializeComponent
				// both are set to the same string.
				switch(aRowItemStyle.Name)
				{
					case "ZoneName":
						rvalue = item.ZoneName;
						break;
					case "Diameter":
						rvalue = item.Diameter;
						break;
					case "Defects":
						// The header shows its column title. The zones show PASS or FAIL.
						if (item.RowType == VIPTableRowTypes.Header)
						{
							rvalue = item.Defects;
						}
						else
						{
							if (item.DefectsValue == VIPEnum.PassFail.Fail)
							{
								// ForeColor is written on the style shared by every row of this
								// type. It stays until the next gather overwrites it.
								rvalue = "FAIL";
								(aRowItemStyle as ItemStyleText).ForeColor = Color.Red;
							}
							else
							{
								rvalue = "PASS";
								(aRowItemStyle as ItemStyleText).ForeColor = Color.Green;
							}
						}
						break;
					case "Counts":
						rvalue = item.DefectCount;
						break;
					case "DefectArea":
						rvalue = item.DefectArea;
						break;
					case "Scratches":
						if (item.RowType == VIPTableRowTypes.Header)
						{
							rvalue = item.Scratches;
						}
						else
						{
							// Scratches follows the same PASS and FAIL rule as Defects, using
							// ScratchesValue.
							if (item.ScratchesValue == VIPEnum.PassFail.Fail)
							{
								rvalue = "FAIL";
								(aRowItemStyle as ItemStyleText).ForeColor = Color.Red;
							}
							else
							{
								rvalue = "PASS";
								(aRowItemStyle as ItemStyleText).ForeColor = Color.Green;
							}
						}
						break;
					case "ScratchCount":
						rvalue = item.ScratchCount;
						break;
					
					// Any text style whose Name is not one of the seven column names shows empty
					// text.
					default:
						rvalue = "";
						break;

				}
				
				// Only the text is set here. Font, colour and position come from the style.
				RowItemText rit = new RowItemText();
				rit.Text = rvalue;

				anItem = rit;
				return;
			}
			
			if (aRowItemStyle is ItemStyleRectangle)
			{
				// The rectangle carries no data. Its look comes entirely from the row style.
				anItem = new RowItemRectangle();
				return;
			}
			// Any other style type gets an empty base item.
			anItem = new RowItem();

		}

		/// <summary>
		/// touchList1 is docked to fill the control, so resizing the control resizes the list and
		/// reaches this handler.
		/// </summary>
		private void TouchList1Resize(object sender, EventArgs e)
		{
			// This realigns only when the table is active and its width changed.
			this.AllignRows();
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here. touchList1 is released through the
			// base class as a child control.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds five row styles, each a rectangle plus seven text cells, with margins fixed for a
		/// width of 700 in steps of 100. These margins stay until AllignRows replaces them, and
		/// each text cell's Name and DisplayMember must keep matching the strings in the two
		/// switches.
		/// </summary>
		private void InitializeComponent()
		{
			RowStyle headerRowStyle = new RowStyle();
			ItemStyleRectangle headerRectangle = new ItemStyleRectangle();
			ItemStyleText headerZoneName = new ItemStyleText();
			ItemStyleText headerDiameter = new ItemStyleText();
			ItemStyleText headerDefects = new ItemStyleText();
			ItemStyleText headerCounts = new ItemStyleText();
			ItemStyleText headerDefectArea = new ItemStyleText();
			ItemStyleText headerScratches = new ItemStyleText();
			ItemStyleText headerScratchCount = new ItemStyleText();
			RowStyle coreRowStyle = new RowStyle();
			ItemStyleRectangle coreRectangle = new ItemStyleRectangle();
			ItemStyleText coreZoneName = new ItemStyleText();
			ItemStyleText coreDiameter = new ItemStyleText();
			ItemStyleText coreDefects = new ItemStyleText();
			ItemStyleText coreCounts = new ItemStyleText();
			ItemStyleText coreDefectArea = new ItemStyleText();
			ItemStyleText coreScratches = new ItemStyleText();
			ItemStyleText coreScratchCount = new ItemStyleText();
			RowStyle claddingRowStyle = new RowStyle();
			ItemStyleRectangle claddingRectangle = new ItemStyleRectangle();
			ItemStyleText claddingZoneName = new ItemStyleText();
			ItemStyleText claddingDiameter = new ItemStyleText();
			ItemStyleText claddingDefects = new ItemStyleText();
			ItemStyleText claddingCounts = new ItemStyleText();
			ItemStyleText claddingDefectArea = new ItemStyleText();
			ItemStyleText claddingScratches = new ItemStyleText();
			ItemStyleText claddingScratchCount = new ItemStyleText();
			RowStyle adhesiveRowStyle = new RowStyle();
			ItemStyleRectangle adhesiveRectangle = new ItemStyleRectangle();
			ItemStyleText adhesiveZoneName = new ItemStyleText();
			ItemStyleText adhesiveDiameter = new ItemStyleText();
			ItemStyleText adhesiveDefects = new ItemStyleText();
			ItemStyleText adhesiveCounts = new ItemStyleText();
			ItemStyleText adhesiveDefectArea = new ItemStyleText();
			ItemStyleText adhesiveScratches = new ItemStyleText();
			ItemStyleText adhesiveScratchCount = new ItemStyleText();
			RowStyle contactRowStyle = new RowStyle();
			ItemStyleRectangle contactRectangle = new ItemStyleRectangle();
			ItemStyleText contactZoneName = new ItemStyleText();
			ItemStyleText contactDiameter = new ItemStyleText();
			ItemStyleText contactDefects = new ItemStyleText();
			ItemStyleText contactCounts = new ItemStyleText();
			ItemStyleText contactDefectArea = new ItemStyleText();
			ItemStyleText contactScratches = new ItemStyleText();
			ItemStyleText contactScratchCount = new ItemStyleText();
			this.touchList1 = new TouchList();
			this.SuspendLayout();
			// 
			// touchList1
			// 
			this.touchList1.OverScrollingEnabled = false;
			this.touchList1.GatheringItemEvent += new GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
			this.touchList1.AllRowsCount = 5;
			this.touchList1.BackColor = Color.White;
			this.touchList1.BorderStyle = BorderStyle.FixedSingle;
			this.touchList1.Dock = DockStyle.Fill;
			this.touchList1.Location = new Point(0, 0);
			this.touchList1.Name = "touchList1";
			// 
			// Header
			// 
			headerRectangle.Alignment = Alignment.MiddleCenter;
			headerRectangle.MarginBottom = 0;
			headerRectangle.MarginTop = 0;
			headerRectangle.BackColor = Color.FromArgb(224, 224, 224);
			headerRectangle.BorderColor = Color.FromArgb(64, 64, 64);
			headerRectangle.FillColor = Color.FromArgb(224, 224, 224);
			headerRectangle.GradientBackground.Color1 = Color.FromArgb(74, 77, 74);
			headerRectangle.GradientBackground.Color4 = Color.FromArgb(33, 33, 33);
			headerRectangle.Name = "Rectangle";
			headerRectangle.Radius = 0F;
			headerZoneName.Alignment = Alignment.MiddleCenter;
			headerZoneName.MarginBottom = 1;
			headerZoneName.MarginRight = 600;
			headerZoneName.MarginTop = 1;
			headerZoneName.BackColor = Color.FromArgb(201, 201, 201);
			headerZoneName.DisplayMember = "ZoneName";
			headerZoneName.Font = new Font("Arial", 9F, FontStyle.Bold);
			headerZoneName.Name = "ZoneName";
			headerDiameter.Alignment = Alignment.MiddleCenter;
			headerDiameter.MarginBottom = 1;
			headerDiameter.MarginLeft = 100;
			headerDiameter.MarginRight = 500;
			headerDiameter.MarginTop = 1;
			headerDiameter.BackColor = Color.FromArgb(201, 201, 201);
			headerDiameter.DisplayMember = "Diameter";
			headerDiameter.Font = new Font("Arial", 9F, FontStyle.Bold);
			headerDiameter.Name = "Diameter";
			headerDefects.Alignment = Alignment.MiddleCenter;
			headerDefects.MarginBottom = 1;
			headerDefects.MarginLeft = 200;
			headerDefects.MarginRight = 400;
			headerDefects.MarginTop = 1;
			headerDefects.BackColor = Color.FromArgb(201, 201, 201);
			headerDefects.DisplayMember = "Defects";
			headerDefects.Font = new Font("Arial", 9F, FontStyle.Bold);
			headerDefects.Name = "Defects";
			headerCounts.Alignment = Alignment.MiddleCenter;
			headerCounts.MarginBottom = 1;
			headerCounts.MarginLeft = 300;
			headerCounts.MarginRight = 300;
			headerCounts.MarginTop = 1;
			headerCounts.BackColor = Color.FromArgb(201, 201, 201);
			headerCounts.DisplayMember = "Counts";
			headerCounts.Font = new Font("Arial", 9F, FontStyle.Bold);
			headerCounts.Name = "Counts";
			headerDefectArea.Alignment = Alignment.MiddleCenter;
			headerDefectArea.MarginBottom = 1;
			headerDefectArea.MarginLeft = 400;
			headerDefectArea.MarginRight = 200;
			headerDefectArea.MarginTop = 1;
			headerDefectArea.BackColor = Color.FromArgb(201, 201, 201);
			headerDefectArea.DisplayMember = "DefectArea";
			headerDefectArea.Font = new Font("Arial", 9F, FontStyle.Bold);
			headerDefectArea.Name = "DefectArea";
			headerScratches.Alignment = Alignment.MiddleCenter;
			headerScratches.MarginBottom = 1;
			headerScratches.MarginLeft = 500;
			headerScratches.MarginRight = 100;
			headerScratches.MarginTop = 1;
			headerScratches.BackColor = Color.FromArgb(201, 201, 201);
			headerScratches.DisplayMember = "Scratches";
			headerScratches.Font = new Font("Arial", 9F, FontStyle.Bold);
			headerScratches.Name = "Scratches";
			headerScratchCount.Alignment = Alignment.MiddleCenter;
			headerScratchCount.MarginBottom = 1;
			headerScratchCount.MarginLeft = 600;
			headerScratchCount.MarginTop = 1;
			headerScratchCount.BackColor = Color.FromArgb(201, 201, 201);
			headerScratchCount.DisplayMember = "ScratchCount";
			headerScratchCount.Font = new Font("Arial", 9F, FontStyle.Bold);
			headerScratchCount.Name = "ScratchCount";
			headerRowStyle.ItemStyles.Add(headerRectangle);
			headerRowStyle.ItemStyles.Add(headerZoneName);
			headerRowStyle.ItemStyles.Add(headerDiameter);
			headerRowStyle.ItemStyles.Add(headerDefects);
			headerRowStyle.ItemStyles.Add(headerCounts);
			headerRowStyle.ItemStyles.Add(headerDefectArea);
			headerRowStyle.ItemStyles.Add(headerScratches);
			headerRowStyle.ItemStyles.Add(headerScratchCount);
			headerRowStyle.Name = "Header";
			headerRowStyle.RowHeight = 30;
			// 
			// Core
			// 
			coreRectangle.MarginBottom = 1;
			coreRectangle.MarginTop = 1;
			coreRectangle.BackColor = Color.FromArgb(224, 224, 224);
			coreRectangle.BorderColor = Color.FromArgb(224, 224, 224);
			coreRectangle.FillColor = Color.FromArgb(224, 224, 224);
			coreRectangle.GradientBackground.Color1 = Color.FromArgb(74, 77, 74);
			coreRectangle.GradientBackground.Color4 = Color.FromArgb(33, 33, 33);
			coreRectangle.Name = "Rectangle";
			coreRectangle.Radius = 0F;
			coreZoneName.Alignment = Alignment.MiddleCenter;
			coreZoneName.MarginBottom = 1;
			coreZoneName.MarginRight = 600;
			coreZoneName.MarginTop = 1;
			coreZoneName.BackColor = Color.White;
			coreZoneName.DisplayMember = "ZoneName";
			coreZoneName.Font = new Font("Arial", 9F, FontStyle.Bold);
			coreZoneName.ForeColor = Color.FromArgb(0, 0, 250);
			coreZoneName.Name = "ZoneName";
			coreDiameter.Alignment = Alignment.MiddleCenter;
			coreDiameter.MarginBottom = 1;
			coreDiameter.MarginLeft = 100;
			coreDiameter.MarginRight = 500;
			coreDiameter.MarginTop = 1;
			coreDiameter.BackColor = Color.White;
			coreDiameter.DisplayMember = "Diameter";
			coreDiameter.Font = new Font("Arial", 9F, FontStyle.Regular);
			coreDiameter.Name = "Diameter";
			coreDefects.Alignment = Alignment.MiddleCenter;
			coreDefects.MarginBottom = 1;
			coreDefects.MarginLeft = 200;
			coreDefects.MarginRight = 400;
			coreDefects.MarginTop = 1;
			coreDefects.BackColor = Color.White;
			coreDefects.DisplayMember = "Defects";
			coreDefects.Font = new Font("Arial", 9F, FontStyle.Regular);
			coreDefects.Name = "Defects";
			coreCounts.Alignment = Alignment.MiddleCenter;
			coreCounts.MarginBottom = 1;
			coreCounts.MarginLeft = 300;
			coreCounts.MarginRight = 300;
			coreCounts.MarginTop = 1;
			coreCounts.BackColor = Color.White;
			coreCounts.DisplayMember = "Counts";
			coreCounts.Font = new Font("Arial", 9F, FontStyle.Regular);
			coreCounts.Name = "Counts";
			coreDefectArea.Alignment = Alignment.MiddleCenter;
			coreDefectArea.MarginBottom = 1;
			coreDefectArea.MarginLeft = 400;
			coreDefectArea.MarginRight = 200;
			coreDefectArea.MarginTop = 1;
			coreDefectArea.BackColor = Color.White;
			coreDefectArea.DisplayMember = "DefectArea";
			coreDefectArea.Font = new Font("Arial", 9F, FontStyle.Regular);
			coreDefectArea.Name = "DefectArea";
			coreScratches.Alignment = Alignment.MiddleCenter;
			coreScratches.MarginBottom = 1;
			coreScratches.MarginLeft = 500;
			coreScratches.MarginRight = 100;
			coreScratches.MarginTop = 1;
			coreScratches.BackColor = Color.White;
			coreScratches.DisplayMember = "Scratches";
			coreScratches.Font = new Font("Arial", 9F, FontStyle.Regular);
			coreScratches.Name = "Scratches";
			coreScratchCount.Alignment = Alignment.MiddleCenter;
			coreScratchCount.MarginBottom = 1;
			coreScratchCount.MarginLeft = 600;
			coreScratchCount.MarginTop = 1;
			coreScratchCount.BackColor = Color.White;
			coreScratchCount.DisplayMember = "ScratchCount";
			coreScratchCount.Font = new Font("Arial", 9F, FontStyle.Regular);
			coreScratchCount.Name = "ScratchCount";
			coreRowStyle.ItemStyles.Add(coreRectangle);
			coreRowStyle.ItemStyles.Add(coreZoneName);
			coreRowStyle.ItemStyles.Add(coreDiameter);
			coreRowStyle.ItemStyles.Add(coreDefects);
			coreRowStyle.ItemStyles.Add(coreCounts);
			coreRowStyle.ItemStyles.Add(coreDefectArea);
			coreRowStyle.ItemStyles.Add(coreScratches);
			coreRowStyle.ItemStyles.Add(coreScratchCount);
			coreRowStyle.Name = "Core";
			coreRowStyle.RowHeight = 25;
			// 
			// Cladding
			// 
			claddingRectangle.Alignment = Alignment.MiddleLeft;
			claddingRectangle.MarginBottom = 1;
			claddingRectangle.MarginTop = 1;
			claddingRectangle.BackColor = Color.FromArgb(224, 224, 224);
			claddingRectangle.BorderColor = Color.FromArgb(224, 224, 224);
			claddingRectangle.FillColor = Color.FromArgb(224, 224, 224);
			claddingRectangle.GradientBackground.Color1 = Color.FromArgb(74, 77, 74);
			claddingRectangle.GradientBackground.Color4 = Color.FromArgb(33, 33, 33);
			claddingRectangle.Name = "Rectangle";
			claddingRectangle.Radius = 0F;
			claddingZoneName.Alignment = Alignment.MiddleCenter;
			claddingZoneName.MarginBottom = 1;
			claddingZoneName.MarginRight = 600;
			claddingZoneName.MarginTop = 1;
			claddingZoneName.BackColor = Color.White;
			claddingZoneName.DisplayMember = "ZoneName";
			claddingZoneName.Font = new Font("Arial", 9F, FontStyle.Bold);
			claddingZoneName.ForeColor = Color.FromArgb(0, 250, 250);
			claddingZoneName.Name = "ZoneName";
			claddingDiameter.Alignment = Alignment.MiddleCenter;
			claddingDiameter.MarginBottom = 1;
			claddingDiameter.MarginLeft = 100;
			claddingDiameter.MarginRight = 500;
			claddingDiameter.MarginTop = 1;
			claddingDiameter.BackColor = Color.White;
			claddingDiameter.DisplayMember = "Diameter";
			claddingDiameter.Font = new Font("Arial", 9F, FontStyle.Regular);
			claddingDiameter.Name = "Diameter";
			claddingDefects.Alignment = Alignment.MiddleCenter;
			claddingDefects.MarginBottom = 1;
			claddingDefects.MarginLeft = 200;
			claddingDefects.MarginRight = 400;
			claddingDefects.MarginTop = 1;
			claddingDefects.BackColor = Color.White;
			claddingDefects.DisplayMember = "Defects";
			claddingDefects.Font = new Font("Arial", 9F, FontStyle.Regular);
			claddingDefects.Name = "Defects";
			claddingCounts.Alignment = Alignment.MiddleCenter;
			claddingCounts.MarginBottom = 1;
			claddingCounts.MarginLeft = 300;
			claddingCounts.MarginRight = 300;
			claddingCounts.MarginTop = 1;
			claddingCounts.BackColor = Color.White;
			claddingCounts.DisplayMember = "Counts";
			claddingCounts.Font = new Font("Arial", 9F, FontStyle.Regular);
			claddingCounts.Name = "Counts";
			claddingDefectArea.MarginBottom = 1;
			claddingDefectArea.MarginLeft = 400;
			claddingDefectArea.MarginRight = 200;
			claddingDefectArea.MarginTop = 1;
			claddingDefectArea.Alignment = Alignment.MiddleCenter;
			claddingDefectArea.BackColor = Color.White;
			claddingDefectArea.DisplayMember = "DefectArea";
			claddingDefectArea.Font = new Font("Arial", 9F, FontStyle.Regular);
			claddingDefectArea.Name = "DefectArea";
			claddingScratches.Alignment = Alignment.MiddleCenter;
			claddingScratches.MarginBottom = 1;
			claddingScratches.MarginLeft = 500;
			claddingScratches.MarginRight = 100;
			claddingScratches.MarginTop = 1;
			claddingScratches.BackColor = Color.White;
			claddingScratches.DisplayMember = "Scratches";
			claddingScratches.Font = new Font("Arial", 9F, FontStyle.Regular);
			claddingScratches.Name = "Scratches";
			claddingScratchCount.Alignment = Alignment.MiddleCenter;
			claddingScratchCount.MarginBottom = 1;
			claddingScratchCount.MarginLeft = 600;
			claddingScratchCount.MarginTop = 1;
			claddingScratchCount.BackColor = Color.White;
			claddingScratchCount.DisplayMember = "ScratchCount";
			claddingScratchCount.Font = new Font("Arial", 9F, FontStyle.Regular);
			claddingScratchCount.Name = "ScratchCount";
			claddingRowStyle.ItemStyles.Add(claddingRectangle);
			claddingRowStyle.ItemStyles.Add(claddingZoneName);
			claddingRowStyle.ItemStyles.Add(claddingDiameter);
			claddingRowStyle.ItemStyles.Add(claddingDefects);
			claddingRowStyle.ItemStyles.Add(claddingCounts);
			claddingRowStyle.ItemStyles.Add(claddingDefectArea);
			claddingRowStyle.ItemStyles.Add(claddingScratches);
			claddingRowStyle.ItemStyles.Add(claddingScratchCount);
			claddingRowStyle.Name = "Cladding";
			claddingRowStyle.RowHeight = 25;
			// 
			// Adhesive
			// 
			adhesiveRectangle.MarginBottom = 1;
			adhesiveRectangle.MarginTop = 1;
			adhesiveRectangle.BackColor = Color.FromArgb(224, 224, 224);
			adhesiveRectangle.BorderColor = Color.FromArgb(224, 224, 224);
			adhesiveRectangle.FillColor = Color.FromArgb(224, 224, 224);
			adhesiveRectangle.GradientBackground.Color1 = Color.FromArgb(74, 77, 74);
			adhesiveRectangle.GradientBackground.Color4 = Color.FromArgb(33, 33, 33);
			adhesiveRectangle.Name = "Rectangle";
			adhesiveRectangle.Radius = 0F;
			adhesiveZoneName.Alignment = Alignment.MiddleCenter;
			adhesiveZoneName.MarginBottom = 1;
			adhesiveZoneName.MarginRight = 600;
			adhesiveZoneName.MarginTop = 1;
			adhesiveZoneName.BackColor = Color.White;
			adhesiveZoneName.DisplayMember = "ZoneName";
			adhesiveZoneName.Font = new Font("Arial", 9F, FontStyle.Bold);
			adhesiveZoneName.ForeColor = Color.FromArgb(250, 0, 250);
			adhesiveZoneName.Name = "ZoneName";
			adhesiveDiameter.Alignment = Alignment.MiddleCenter;
			adhesiveDiameter.MarginBottom = 1;
			adhesiveDiameter.MarginLeft = 100;
			adhesiveDiameter.MarginRight = 500;
			adhesiveDiameter.MarginTop = 1;
			adhesiveDiameter.BackColor = Color.White;
			adhesiveDiameter.DisplayMember = "Diameter";
			adhesiveDiameter.Font = new Font("Arial", 9F, FontStyle.Regular);
			adhesiveDiameter.Name = "Diameter";
			adhesiveDefects.Alignment = Alignment.MiddleCenter;
			adhesiveDefects.MarginBottom = 1;
			adhesiveDefects.MarginLeft = 200;
			adhesiveDefects.MarginRight = 400;
			adhesiveDefects.MarginTop = 1;
			adhesiveDefects.BackColor = Color.White;
			adhesiveDefects.DisplayMember = "Defects";
			adhesiveDefects.Font = new Font("Arial", 9F, FontStyle.Regular);
			adhesiveDefects.Name = "Defects";
			adhesiveCounts.Alignment = Alignment.MiddleCenter;
			adhesiveCounts.MarginBottom = 1;
			adhesiveCounts.MarginLeft = 300;
			adhesiveCounts.MarginRight = 300;
			adhesiveCounts.MarginTop = 1;
			adhesiveCounts.BackColor = Color.White;
			adhesiveCounts.DisplayMember = "Counts";
			adhesiveCounts.Font = new Font("Arial", 9F, FontStyle.Regular);
			adhesiveCounts.Name = "Counts";
			adhesiveDefectArea.Alignment = Alignment.MiddleCenter;
			adhesiveDefectArea.MarginBottom = 1;
			adhesiveDefectArea.MarginLeft = 400;
			adhesiveDefectArea.MarginRight = 200;
			adhesiveDefectArea.MarginTop = 1;
			adhesiveDefectArea.BackColor = Color.White;
			adhesiveDefectArea.DisplayMember = "DefectArea";
			adhesiveDefectArea.Font = new Font("Arial", 9F, FontStyle.Regular);
			adhesiveDefectArea.Name = "DefectArea";
			adhesiveScratches.Alignment = Alignment.MiddleCenter;
			adhesiveScratches.MarginBottom = 1;
			adhesiveScratches.MarginLeft = 500;
			adhesiveScratches.MarginRight = 100;
			adhesiveScratches.MarginTop = 1;
			adhesiveScratches.BackColor = Color.White;
			adhesiveScratches.DisplayMember = "Scratches";
			adhesiveScratches.Font = new Font("Arial", 9F, FontStyle.Regular);
			adhesiveScratches.Name = "Scratches";
			adhesiveScratchCount.Alignment = Alignment.MiddleCenter;
			adhesiveScratchCount.MarginBottom = 1;
			adhesiveScratchCount.MarginLeft = 600;
			adhesiveScratchCount.MarginTop = 1;
			adhesiveScratchCount.BackColor = Color.White;
			adhesiveScratchCount.DisplayMember = "ScratchCount";
			adhesiveScratchCount.Font = new Font("Arial", 9F, FontStyle.Regular);
			adhesiveScratchCount.Name = "ScratchCount";
			adhesiveRowStyle.ItemStyles.Add(adhesiveRectangle);
			adhesiveRowStyle.ItemStyles.Add(adhesiveZoneName);
			adhesiveRowStyle.ItemStyles.Add(adhesiveDiameter);
			adhesiveRowStyle.ItemStyles.Add(adhesiveDefects);
			adhesiveRowStyle.ItemStyles.Add(adhesiveCounts);
			adhesiveRowStyle.ItemStyles.Add(adhesiveDefectArea);
			adhesiveRowStyle.ItemStyles.Add(adhesiveScratches);
			adhesiveRowStyle.ItemStyles.Add(adhesiveScratchCount);
			adhesiveRowStyle.Name = "Adhesive";
			adhesiveRowStyle.RowHeight = 25;
			// 
			// Contact
			// 
			contactRectangle.MarginBottom = 1;
			contactRectangle.MarginTop = 1;
			contactRectangle.BackColor = Color.FromArgb(224, 224, 224);
			contactRectangle.BorderColor = Color.FromArgb(224, 224, 224);
			contactRectangle.FillColor = Color.FromArgb(224, 224, 224);
			contactRectangle.GradientBackground.Color1 = Color.FromArgb(74, 77, 74);
			contactRectangle.GradientBackground.Color4 = Color.FromArgb(33, 33, 33);
			contactRectangle.Name = "Rectangle";
			contactRectangle.Radius = 0F;
			contactZoneName.Alignment = Alignment.MiddleCenter;
			contactZoneName.MarginBottom = 1;
			contactZoneName.MarginRight = 600;
			contactZoneName.MarginTop = 1;
			contactZoneName.BackColor = Color.White;
			contactZoneName.DisplayMember = "ZoneName";
			contactZoneName.Font = new Font("Arial", 9F, FontStyle.Bold);
			contactZoneName.ForeColor = Color.Black;
			contactZoneName.Name = "ZoneName";
			contactDiameter.Alignment = Alignment.MiddleCenter;
			contactDiameter.MarginBottom = 1;
			contactDiameter.MarginLeft = 100;
			contactDiameter.MarginRight = 500;
			contactDiameter.MarginTop = 1;
			contactDiameter.BackColor = Color.White;
			contactDiameter.DisplayMember = "Diameter";
			contactDiameter.Font = new Font("Arial", 9F, FontStyle.Regular);
			contactDiameter.Name = "Diameter";
			contactDefects.Alignment = Alignment.MiddleCenter;
			contactDefects.MarginBottom = 1;
			contactDefects.MarginLeft = 200;
			contactDefects.MarginRight = 400;
			contactDefects.MarginTop = 1;
			contactDefects.BackColor = Color.White;
			contactDefects.DisplayMember = "Defects";
			contactDefects.Font = new Font("Arial", 9F, FontStyle.Regular);
			contactDefects.Name = "Defects";
			contactCounts.Alignment = Alignment.MiddleCenter;
			contactCounts.MarginBottom = 1;
			contactCounts.MarginLeft = 300;
			contactCounts.MarginRight = 300;
			contactCounts.MarginTop = 1;
			contactCounts.BackColor = Color.White;
			contactCounts.DisplayMember = "Counts";
			contactCounts.Font = new Font("Arial", 9F, FontStyle.Regular);
			contactCounts.Name = "Counts";
			contactDefectArea.Alignment = Alignment.MiddleCenter;
			contactDefectArea.MarginBottom = 1;
			contactDefectArea.MarginLeft = 400;
			contactDefectArea.MarginRight = 200;
			contactDefectArea.MarginTop = 1;
			contactDefectArea.BackColor = Color.White;
			contactDefectArea.DisplayMember = "DefectArea";
			contactDefectArea.Font = new Font("Arial", 9F, FontStyle.Regular);
			contactDefectArea.Name = "DefectArea";
			contactScratches.Alignment = Alignment.MiddleCenter;
			contactScratches.MarginBottom = 1;
			contactScratches.MarginLeft = 500;
			contactScratches.MarginRight = 100;
			contactScratches.MarginTop = 1;
			contactScratches.BackColor = Color.White;
			contactScratches.DisplayMember = "Scratches";
			contactScratches.Font = new Font("Arial", 9F, FontStyle.Regular);
			contactScratches.Name = "Scratches";
			contactScratchCount.Alignment = Alignment.MiddleCenter;
			contactScratchCount.MarginBottom = 1;
			contactScratchCount.MarginLeft = 600;
			contactScratchCount.MarginTop = 1;
			contactScratchCount.BackColor = Color.White;
			contactScratchCount.DisplayMember = "ScratchCount";
			contactScratchCount.Font = new Font("Arial", 9F, FontStyle.Regular);
			contactScratchCount.Name = "ScratchCount";
			contactRowStyle.ItemStyles.Add(contactRectangle);
			contactRowStyle.ItemStyles.Add(contactZoneName);
			contactRowStyle.ItemStyles.Add(contactDiameter);
			contactRowStyle.ItemStyles.Add(contactDefects);
			contactRowStyle.ItemStyles.Add(contactCounts);
			contactRowStyle.ItemStyles.Add(contactDefectArea);
			contactRowStyle.ItemStyles.Add(contactScratches);
			contactRowStyle.ItemStyles.Add(contactScratchCount);
			contactRowStyle.Name = "Contact";
			contactRowStyle.RowHeight = 25;
			// 
			// touchList1
			// 
			this.touchList1.RowStyles.Add(headerRowStyle);
			this.touchList1.RowStyles.Add(coreRowStyle);
			this.touchList1.RowStyles.Add(claddingRowStyle);
			this.touchList1.RowStyles.Add(adhesiveRowStyle);
			this.touchList1.RowStyles.Add(contactRowStyle);
			this.touchList1.SeparatorColor = Color.FromArgb(224, 224, 224);
			this.touchList1.Size = new Size(700, 130);
			this.touchList1.TabIndex = 0;
			this.touchList1.UseGradientBackground = false;
			this.touchList1.UseGradientCursor = false;
			this.touchList1.Resize += new EventHandler(this.TouchList1Resize);
			// 
			// InspectionResultTable
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.BackColor = Color.Black;
			this.Controls.Add(this.touchList1);
			this.Name = "InspectionResultTable";
			this.Size = new Size(700, 130);
			this.ResumeLayout(false);
		}
	}
}
