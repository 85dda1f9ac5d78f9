/*
 * Runs the reset dialog: the left panel holds a touch list of four reset actions, and the right
 * panel shows either an explanation of the chosen action or a checklist of custom files that can
 * be restored to defaults. The constructor builds the panels, the menu, the message and deletion
 * controls, and the custom-file dictionary once; each OnActivation rebuilds the list items and
 * checklist items from that dictionary. Selection changes go to HandleSelectedItem, which swaps
 * the right-hand content and retheme the menu. Enter runs HandleButtonActivated, which confirms
 * through the shared message box, calls SystemControlView or restores individual files, reloads
 * the affected settings and then closes through the escape path. OnDeactivation undoes the event
 * subscription and the re-parenting, so activation and deactivation must stay paired.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.MenuShortcutFactory;
using ZENDARO.VnaGui.View;
using Microsoft.WindowsCE.Forms;
#endregion

namespace ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow
{
	public class ResetSetupWindow : DialogBaseControl
	{
		/// <summary>
		/// Held for the whole key handler, so two key events on this dialog cannot run their
		/// actions at the same time.
		/// </summary>
		private readonly object _lockObj = new Object();
		
		/// <summary>
		/// Holds the message panel and the deletion checklist; only one of the two is visible at a
		/// time.
		/// </summary>
		private readonly Panel _rightPanel;
		/// <summary>
		/// Receives the base class's TouchListCtrl on every activation and gives it back on
		/// deactivation.
		/// </summary>
		private readonly Panel _leftPanel;
		
		// left side
		private List<SelectableTouchItem> _itemList;
		/// <summary>
		/// Reused across selections: it is cleared instead of reallocated and then handed to the
		/// message panel as its text lines.
		/// </summary>
		private List<string> _infoList;

		//right side
		private readonly MessagePanel _msgCtrl;
		/// <summary>
		/// Rethemed from the selected list index on every selection change.
		/// </summary>
		private readonly ResetSetupMenuController _menuCtrl;
		/// <summary>
		/// Starts hidden and is shown only while the DeleteCustomFiles item is selected.
		/// </summary>
		private readonly DeletionControl _deletionCtrl;
		/// <summary>
		/// Rebuilt on each activation from _customFileDictionary; HandleButtonActivated reads
		/// IsChecked from these items to decide what to restore.
		/// </summary>
		private List<DeletionItem> _customFileList;
		/// <summary>
		/// Maps an item Id to its label; the ids are matched against CustomFileTypes values when
		/// files are restored.
		/// </summary>
		private Dictionary<int, string> _customFileDictionary;

		#region cTors

		/// <summary>
		/// Layout is suspended while the panels and controls are created, so they are arranged in a
		/// single pass by ResumeLayout at the end.
		/// </summary>
		public ResetSetupWindow()
		{
			InitializeComponent();

			SuspendLayout();

			//new panels
			_rightPanel = new Panel();
			_leftPanel = new Panel();

			// The right panel is half the app panel plus 25 pixels; for example, a 780-pixel-wide
			// panel gives 390 + 25 = 415.
			_rightPanel.Size = new Size((AppControlPanel.Width / 2) + 25, AppControlPanel.Height);
			_rightPanel.Dock = DockStyle.Right;
			_rightPanel.BackColor = Color.White;

			_leftPanel.Dock = DockStyle.Left;
			_leftPanel.BackColor = Color.YellowGreen;

			AddControl(_rightPanel);
			AddControl(_leftPanel);

			//New controls
			_menuCtrl = new ResetSetupMenuController
			{
				Dock = DockStyle.Left,
				AppCtrl = this,
			};

			AddMenu(_menuCtrl);

			_msgCtrl = new MessagePanel
			           	{
			           		Dock = DockStyle.Left,
			           	};

			_rightPanel.Controls.Add(_msgCtrl);

			// Created hidden; HandleSelectedItem toggles it against _msgCtrl.
			_deletionCtrl = new DeletionControl
			                	{
			                		Dock = DockStyle.Left,
			                		Visible = false,
			                		Notes =
			                			"Note: Default files will be restored after the custom files are deleted.",
			                		Header =
			                			"Delete all the custom files selected below:",
			                	};

			_rightPanel.Controls.Add(_deletionCtrl);

			DefaultMessage = "DialogResetSetupMsg";

			// Built here once; the null guard inside makes any later call a no-op, and every
			// activation reuses the same entries.
			CreateCustomFileDictionary();

			ResumeLayout();
		}

		#endregion

		private void InitializeComponent()
		{
			SuspendLayout();
			// 
			// ResetSetupWindow
			// 
			AutoScaleMode = AutoScaleMode.Font;
			Name = "ResetSetupWindow";
			Size = new Size(780, 450);
			ResumeLayout(false);
		}

		/// <summary>
		/// Keys 0 to 2 (keyboard names, menu shortcuts, cable list) are always added; key 3, the
		/// waveguide list, is added only when the instrument is neither of the two ShockLine
		/// values, so those instruments get three checklist rows and others get four.
		/// </summary>
		private void CreateCustomFileDictionary()
		{
		    if (_customFileDictionary != null)
                return;

            this._customFileDictionary = new Dictionary<int, string>();

			// common add for 2-port and multiport
			if (SystemConfigurable.InstrumentName == InstrumentEnum.ShockLine || SystemConfigurable.InstrumentName == InstrumentEnum.ShockLineVNA)
			{
				this._customFileDictionary.Add(0, "Keyboard EZ Names");
			}
			else
			{
				this._customFileDictionary.Add(0, "Keyboard EZ Names");
			}
			this._customFileDictionary.Add(1, "Menu Shortcuts");
			this._customFileDictionary.Add(2, "Cable List");

			// multiport add
			if (SystemConfigurable.InstrumentName != InstrumentEnum.ShockLine && SystemConfigurable.InstrumentName != InstrumentEnum.ShockLineVNA)
			{

				this._customFileDictionary.Add(3, "Waveguide List");
			}
		}

		/// <summary>
		/// While this is null, HandleButtonActivated returns at once and Enter does nothing.
		/// </summary>
		public ISystemControl SystemControlView { get; set; }

		/// <summary>
		/// Moves TouchListCtrl into the left panel, fills its items and subscribes before setting
		/// SelectedIndex to 0, so any change notification from that assignment reaches
		/// HandleSelectedItem. The checklist items are then rebuilt and select-all is cleared, so
		/// no check state from an earlier session is carried over.
		/// </summary>
		internal override void OnActivation()
		{
			base.OnActivation();

			Title = ResourceManager.Instance.GetString("ResetSetup");
			DefaultMessage = "DialogResetSetupMsg";

			this.TouchListCtrl.Dock = DockStyle.Left;
			this.TouchListCtrl.Parent = _leftPanel;
			_leftPanel.Controls.Add(this.TouchListCtrl);
			TouchListCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);

			GatherItemListInfo();
			TouchListCtrl.SelectedIndexChangedEvent += TouchListCtrlSelectedIndexChangedEvent;
			TouchListCtrl.OnActivation();
			TouchListCtrl.SelectedIndex = 0;

			if (_customFileList == null)
			{
				_customFileList = new List<DeletionItem>();
			}
			else
			{
				_customFileList.Clear();
			}

			this._deletionCtrl.SelectAllCheckState = false;
			// The dictionary key becomes the item Id used later by the restore switch.
			foreach (KeyValuePair<int, string> file in this._customFileDictionary)
			{
				DeletionItem newItem = new DeletionItem(file.Value, file.Key)
				                       	{
				                       		RowType = DeletionRowTypes.Standard,
				                       		SelectedRowType = DeletionRowTypes.Standard,
				                       		IsSelectable = true,
				                       	};

				this._customFileList.Add(newItem);
			}

			// Set after the list is filled, so the control receives the complete set of rows.
			_deletionCtrl.ItemList = _customFileList;
		}

		/// <summary>
		/// The unsubscribe matters because OnActivation subscribes again each time; without it the
		/// handler would run once more per reactivation.
		/// </summary>
		internal override void OnDeactivation()
		{
			base.OnDeactivation();

			TouchListCtrl.SelectedIndexChangedEvent -= TouchListCtrlSelectedIndexChangedEvent;
			TouchListCtrl.OnDeactivation();
			_leftPanel.Controls.Remove(this.TouchListCtrl);
		}

		/// <summary>
		/// Enter runs the selected action and Escape closes the dialog. Up or F5 moves the
		/// selection one way and Down or F4 the other. All other keys are left unhandled so they
		/// still reach other handlers.
		/// </summary>
		protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
		{
			bool handled = true;

			lock (_lockObj)
			{
				switch (e.KeyCode)
				{
					case Keys.Enter:
						// HandleButtonActivated calls DialogBox.ShowDialog and need
						// to release controll back to the system quick.
						HandleButtonActivated();
						break;
					case Keys.Escape:
						OnEscapeKeyPressed();
						break;
					case Keys.Up:
					case Keys.F5:
						TouchListCtrl.HandleKeyTwiddle(false);
						break;
					case Keys.Down:
					case Keys.F4:
						TouchListCtrl.HandleKeyTwiddle(true);
						break;
					default:
						handled = false;
						break;
				}
				
				if (handled)
				{
					e.Handled = true;
				}
			}
		}
		
		private void TouchListCtrlSelectedIndexChangedEvent(object sender, EventArgs e)
		{
			HandleSelectedItem();
		}

		/// <summary>
		/// The default message is restored first, so even an index outside 0 to 4, which returns
		/// early, leaves no stale text behind. DeleteCustomFiles shows the checklist; the other
		/// items fill _infoList and show the message panel.
		/// </summary>
		private void HandleSelectedItem()
		{
			bool showMessage = true;
			ShowDefaultMessage();

			if (TouchListCtrl.SelectedIndex > 4 || TouchListCtrl.SelectedIndex < 0)
				return;

			if (_infoList == null)
			{
				_infoList = new List<string>();
			}
			else
			{
				_infoList.Clear();
			}

			switch (TouchListCtrl.SelectedIndex)
			{
				case (int) ResetSetupItemEnum.MasterReset:
					_infoList.Add("\nApply factory default settings for all measurement modes and system settings, including Language, Volume, Display, and connectivity settings. Delete all User and Custom files and reboot the instrument.\n\n");
                    _infoList.Add("Note: Master Reset can be applied at instrument boot-up by holding down the System key on the keypad while pressing the power button.\n\n");
                    _infoList.Add("Note: After a Master Reset, the internal user flash drive is overwritten with 0's after it is erased to ensure the data are completely cleared from memory.");
					break;

                case (int) ResetSetupItemEnum.FactoryReset:
                    _infoList.Add("\nApply factory default settings for all measurement modes and system settings, including Language, Volume, Display, and connectivity settings. Reboot the instrument.\n\n");
                    _infoList.Add("Note: Factory Reset can be applied at instrument boot-up by holding down the ESC Key on the keypad while pressing the power button.");
                    break;

				case (int) ResetSetupItemEnum.DeleteUserFiles:
					_infoList.Add("\nDelete all user files and folders including measurement, setup and screenshot files.");
					break;
				// No text is needed here because the checklist takes the message panel's place.
				case (int) ResetSetupItemEnum.DeleteCustomFiles:
					showMessage = false;
					break;
				// A single space keeps the message panel from being given an empty list.
				default:
					_infoList.Add(" ");
					break;
			}

			if (showMessage)
			{
				_msgCtrl.Message = _infoList;
				_msgCtrl.UpdateMessage();
				_msgCtrl.Visible = true;
				_deletionCtrl.Visible = false;
			}
			else
			{
				_deletionCtrl.Visible = true;
				_msgCtrl.Visible = false;
			}

			// The cast works because GatherItemListInfo places each item at the position equal to
			// its enum value.
			_menuCtrl.UpdateTheme((ResetSetupItemEnum) TouchListCtrl.SelectedIndex);
		}

		private void EnabledLeftPanel(bool enable)
		{
			_leftPanel.Enabled = enable;
		}

		/// <summary>
		/// Each loop index is matched against the enum values, so the list order follows their
		/// numeric values and not the order of the cases; an index with no matching case gets an
		/// item with no text set. The same list instance is cleared and refilled on each
		/// activation.
		/// </summary>
		private void GatherItemListInfo()
		{
			if (_itemList == null)
			{
				_itemList = new List<SelectableTouchItem>();
			}
			else
			{
				_itemList.Clear();
			}

			for (int index = 0; index < 4; index++)
			{
				SelectableTouchItem newItem = new SelectableTouchItem();
				
				switch (index)
				{
					case (int) ResetSetupItemEnum.FactoryReset:
						newItem.Text = ResourceManager.Instance.GetString("FactoryDefaults");
						break;
					case (int) ResetSetupItemEnum.DeleteUserFiles:
						newItem.Text = ResourceManager.Instance.GetString("DeleteUserFiles");
						break;
					case (int) ResetSetupItemEnum.DeleteCustomFiles:
						newItem.Text = ResourceManager.Instance.GetString("DeleteCustomFiles");
						break;
					case (int) ResetSetupItemEnum.MasterReset:
						newItem.Text = ResourceManager.Instance.GetString("MasterReset");
						break;
				}
				
				_itemList.Add(newItem);
			}
			TouchListCtrl.ItemList = _itemList;
		}

		/// <summary>
		/// Acts on the item currently selected in the touch list. Factory reset runs without a
		/// prompt. Master reset, user-file deletion and custom-file restore first ask for
		/// confirmation. Every completed action shows an applying message, pauses 300 ms, performs
		/// the work, shows a completed message and then closes the dialog.
		/// </summary>
		internal void HandleButtonActivated()
		{
			if (SystemControlView == null)
				return;

			bool needsExit = false;
			// One message box instance is shared, so each prompt sets every property it relies on,
			// and DefaultButton is put back to 0 after each dialog.
			MessageBoxHandler mng = DialogMngr.MsgBox;

			string applyingText = ResourceManager.Instance.GetString("Applying");
			string completedText = ResourceManager.Instance.GetString("Completed");

			switch (TouchListCtrl.SelectedIndex)
			{
				case (int) ResetSetupItemEnum.FactoryReset://restore default settings
					// "Restoring the factory-default settings"
					var factoryText = ResourceManager.Instance.GetString("FactoryDefaults");
					ShowMessage(applyingText + " " + factoryText + ".");
					Thread.Sleep(300);
					SystemControlView.FactoryReset();

					ShowMessage(factoryText + " " + completedText + " ");
					needsExit = true;
					break;
				case (int) ResetSetupItemEnum.MasterReset:
					mng.Buttons = new[] {"Yes", "No"};
					mng.AutoCloseDelay = 0;
					mng.Title = "Master Reset: Confirm All User and Custom File Delete";
					mng.Text = "Are you sure you want perform a Master Reset and delete all the user files and custom files?";
					// Index 1 is "No" in Buttons, so the prompt opens on the declining choice;
					// ClickedButtonIndex 0 means "Yes".
					mng.DefaultButton = 1;
					mng.ShowDialog(this);
					mng.DefaultButton = 0;

					if (mng.ClickedButtonIndex == 0)
					{
						Refresh();

						var resetText = ResourceManager.Instance.GetString("MasterReset");
						ShowMessage(applyingText + " " + resetText + ".");
						Thread.Sleep(300);
						SystemControlView.MasterReset();
						// The master reset is followed by a reload of the keyboard settings and
						// shortcuts, so the in-memory copies match the reset files.
						ReloadCustomFiles();
						
						ShowMessage(resetText + " " + completedText + " ");
						needsExit = true;
					}
					break;

				case (int) ResetSetupItemEnum.DeleteUserFiles://Delete user files
					mng.Buttons = new[] {"Yes", "No"};
					mng.AutoCloseDelay = 0;
					mng.Title = "Confirm All User Files Delete";
					mng.Text = "Are you sure you want to delete all the user files?";
					mng.DefaultButton = 1;
					mng.ShowDialog(this);
					mng.DefaultButton = 0;

					if (mng.ClickedButtonIndex == 0)
					{
						Refresh();

						var deleteUserText = ResourceManager.Instance.GetString("DeleteUserFiles");
						ShowMessage(applyingText + " " + deleteUserText + ".");
						Thread.Sleep(300);
						SystemControlView.EraseFiles(CoreGuiEnum.FileGroup.User);

						ShowMessage(deleteUserText + " " + completedText + " ");
						needsExit = true;
					}

					break;

				case (int) ResetSetupItemEnum.DeleteCustomFiles://Delete custom files
					// Nothing is deleted unless at least one checklist row is checked; otherwise a
					// single-button notice is shown with AutoCloseDelay 5 and the dialog stays
					// open.
					bool isAnyCheck = false;
					foreach (DeletionItem customFileItem in this._customFileList)
					{
						if (customFileItem.IsChecked)
						{
							isAnyCheck = true;
						}
					}

					if (isAnyCheck)
					{
						mng.Buttons = new[] {"Yes", "No"};
						mng.AutoCloseDelay = 0;
						mng.Title = "Confirm Custom Files Delete";
						mng.Text = "Are you sure you want to delete the selected custom files?";
						mng.DefaultButton = 1;
						mng.ShowDialog(this);
						mng.DefaultButton = 0;

						if (mng.ClickedButtonIndex == 0)
						{
							Refresh();

							var deleteCustomText = ResourceManager.Instance.GetString("DeleteCustomFiles");
							ShowMessage(applyingText + " " + deleteCustomText + ".");
							Thread.Sleep(300);

							// With select-all set, the whole custom file group is erased in one
							// call, and then the keyboard and shortcut settings are reloaded.
							if (this._deletionCtrl.SelectAllCheckState)
							{
								SystemControlView.EraseFiles(CoreGuiEnum.FileGroup.Custom);
								ReloadCustomFiles();
							}
							else
							{
								// Per-item restore: for a checked item, its user copy under
								// \User\Custom\ is deleted, the default copy from the executable
								// directory is copied in if one exists, and its reload routine is
								// run. For example, if only Cable List is checked, only the cable
								// list file is replaced and CableList.Instance.LoadCustomCableList
								// runs; unchecked rows leave destFile empty and reloadRoutine2
								// null, so they do nothing.
								foreach (DeletionItem customFileItem in this._customFileList)
								{
									Action reloadRoutine = null;
									int id = customFileItem.Id;

									string destFile = string.Empty;
									string srcFile = string.Empty;
									Action reloadRoutine2 = null;
									switch (id)
									{
										case (int)CustomFileTypes.WaveguideList:
											if (customFileItem.IsChecked)
											{
												srcFile = Constants.ExecutableDirectory + Constants.CustomFileNames[FileNameEnum.WaveguideList];
												destFile = "\\User\\Custom\\" + Constants.CustomFileNames[FileNameEnum.WaveguideList];

												reloadRoutine2 = () =>
												{
													WaveguideList.Instance.LoadCustomWaveguideList();
												};
											}
											break;
										case (int)CustomFileTypes.KeyboardEZ:
											if (customFileItem.IsChecked)
											{
												srcFile = Constants.ExecutableDirectory + Constants.CustomFileNames[FileNameEnum.KeyboardSettings];
												destFile = "\\User\\Custom\\" + Constants.CustomFileNames[FileNameEnum.KeyboardSettings];
												if (reloadRoutine == null)
												{
													// reload ez name keyboard
													reloadRoutine = () =>
													{
														DialogMngr.LoadCustomKeyboardSettings();
													};
												}
												reloadRoutine2 = reloadRoutine;
											}
											break;
										case (int)CustomFileTypes.MenuShortCut:
											if (customFileItem.IsChecked)
											{
												srcFile = Constants.ExecutableDirectory + Constants.CustomFileNames[FileNameEnum.ShortcutInfo];
												destFile = "\\User\\Custom\\" + Constants.CustomFileNames[FileNameEnum.ShortcutInfo];
												if (reloadRoutine2 == null)
												{
													//reload menu shortcut
													reloadRoutine2 = () =>
													{
														// The lambda captures destFile, which still holds
														// the shortcut path when it runs, because only the
														// KeyboardEZ case changes destFile afterwards.
														ShortcutIconInfoFactory.ReloadShortcut(this, destFile);
													};
												}
											}
											break;
										case (int)CustomFileTypes.CableList:
											if (customFileItem.IsChecked)
											{
												srcFile = Constants.ExecutableDirectory + Constants.CustomFileNames[FileNameEnum.CableList];
												destFile = "\\User\\Custom\\" + Constants.CustomFileNames[FileNameEnum.CableList];
												//reload cable list
												reloadRoutine2 = () =>
												{
													CableList.Instance.LoadCustomCableList();
												};
											}
											break;
									}

									// An empty destFile means the row was unchecked or its Id
									// matched no case.
									if (!string.IsNullOrEmpty(destFile))
									{
										// delete the file on the root "User" folder
										try
										{
											if (System.IO.File.Exists(destFile))
											{
												System.IO.File.Delete(destFile);
											}

											if (System.IO.File.Exists(srcFile))
											{
												new System.IO.FileInfo(srcFile).CopyToNormal(destFile, false);
											}

											// The keyboard item also restores the Korean keyboard
											// settings file in the same way.
											if ((id == (int)CustomFileTypes.KeyboardEZ)
												&& customFileItem.IsChecked)
											{
												srcFile = Constants.ExecutableDirectory + Constants.CustomFileNames[FileNameEnum.KeyboardSettingsKorean];
												destFile = "\\User\\Custom\\" + Constants.CustomFileNames[FileNameEnum.KeyboardSettingsKorean];
												if (System.IO.File.Exists(destFile))
												{
													System.IO.File.Delete(destFile);
												}

												if (System.IO.File.Exists(srcFile))
												{
													new System.IO.FileInfo(srcFile).CopyToNormal(destFile, false);
												}
											}
										}
										catch (Exception ex)
										{
											// A failed delete or copy is logged and the loop moves
											// on to the next row.
											MessageCenter.Instance.LogDebugMessage(this, ex);
										}
									}

									// if the destination is empty, then should not reload
									if (reloadRoutine2 != null)
									{
										reloadRoutine2();
									}
								}
							}

							ShowMessage(deleteCustomText + " " + completedText + " ");
							needsExit = true;
						}
					}
					else
					{
						mng.Text = "No file selected: select file then press Enter to Delete.";
						mng.Title = "No File Selected";
						mng.Buttons = new[] {"Dismiss"};
						mng.AutoCloseDelay = 5;
						mng.DefaultButton = 0;
						mng.ShowDialog(this);
					}
					break;
			}

			// Stays false when a confirmation was declined or nothing was checked, so the dialog
			// remains open in those cases.
			if (needsExit)
			{
				// wait a sec for the user to read the results
				Thread.Sleep(300);
				OnEscapeKeyPressed();
			}
		}

		/// <summary>
		/// Reloads the keyboard settings and the menu shortcuts; ReloadShortcut also rewrites the
		/// shortcut file with default contents and raises ShortcutReloaded.
		/// </summary>
		[CrossThreadMethod]
		private void ReloadCustomFiles()
		{
			this.DialogMngr.LoadCustomKeyboardSettings();
			ShortcutIconInfoFactory.ReloadShortcut(this, "\\User\\Custom\\" + Constants.CustomFileNames[FileNameEnum.ShortcutInfo]);
		}
	}
}
