/*
 * Builds a single-row icon menu of the instrument's operating modes and raises ModeSelectedEvent
 * with the mode chosen by the user. Each OnActivation call discards the previous page and calls
 * InitializeMenuMode. That method picks candidate modes by instrument name and keeps only those
 * whose application entry is enabled. It then resizes the inner iMenu and the control to fit the
 * shown icons. Each item's ImageIndex is the mode's MenuModeImages value: it picks the picture
 * from ModeImages and is cast back to the mode when the item is clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Gui.Properties;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using EvreRex.iMenu;
using TImage = EvreRex.TImage;

namespace ZENDARO.Gui.Common.Forms.Dialogs.MenuPage
{
    public class ModeSelectorControl : UserControl
    {
        /// <summary>
        /// Page currently shown in iMenu1; null until the first activation, then replaced on every
        /// activation.
        /// </summary>
        private iMenuPage _modeMenuPage;
        /// <summary>
        /// Candidate modes for the current rebuild; their order is the left-to-right order of the
        /// icons.
        /// </summary>
        readonly List<MenuModeImages> _modeSelection;
        public event EventHandler<OneParamEventArg<MenuModeImages>> ModeSelectedEvent;

        private System.ComponentModel.IContainer components;
        private iMenu iMenu1;
        private iMenuImages ModeImages;
        private TImage tImage9;
        private TImage tImage10;
        private TImage tImage11;
        private TImage tImage12;
        private TImage tImage13;
        private TImage tImageVVM;
        private TImage tImageVIP;

        public ModeSelectorControl()
        {
            InitializeComponent();
            _modeSelection = new List<MenuModeImages>();
        }

        /// <summary>
        /// Clearing the old page's items and iMenu1's pages first keeps repeated activations from
        /// stacking a second "Modes" page.
        /// </summary>
        public void OnActivation()
        {
            if (_modeMenuPage != null)
            {
                _modeMenuPage.Items.Clear();
                _modeMenuPage = null;
                iMenu1.Pages.Clear();
            }

            InitializeMenuMode();
        }

        public void OnDeactivation()
        {

        }

        private void InitializeMenuMode()
        {
            int nrOfImages = 0;
            _modeMenuPage = new iMenuPage();
            // Captured before any resizing so the height stays the same and only the width follows
            // the icon count.
            Size originalSize = Size;

            // Emptied on each rebuild so modes from an earlier activation are not listed twice.
            _modeSelection.Clear();
            //J9
            if (SystemConfigurable.InstrumentName == InstrumentEnum.J9 || SystemConfigurable.InstrumentName == InstrumentEnum.J9HC)
            {
                _modeSelection.Add(MenuModeImages.CableAntennaAnalyzer);
                _modeSelection.Add(MenuModeImages.CableAntennaAnalyzerClassic);
                _modeSelection.Add(MenuModeImages.PowerMeter);
                _modeSelection.Add(MenuModeImages.HighAccuracyPowerMeter);
                _modeSelection.Add(MenuModeImages.VIP);
            }
            else
            {
                _modeSelection.Add(MenuModeImages.CableAntennaAnalyzer);
                _modeSelection.Add(MenuModeImages.CableAntennaAnalyzerClassic);
                // Vna and VVM are only added when this instrument offers them and they are licensed
                // here, but the switch below checks every mode's licence again.
                if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.uWaveVnaApp) && SystemConfigurable.AvailableApplications[ApplicationBitMask.uWaveVnaApp].IsEnabled)
                {
                    _modeSelection.Add(MenuModeImages.Vna);
                }
                if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.VVM) && SystemConfigurable.AvailableApplications[ApplicationBitMask.VVM].IsEnabled)
                {
                    _modeSelection.Add(MenuModeImages.VVM);
                }
                _modeSelection.Add(MenuModeImages.HighAccuracyPowerMeter);
                _modeSelection.Add(MenuModeImages.VIP);
            }
            int imageWidth;
            // The width of the cable/antenna 90px bitmap serves as the slot width for every icon.
            imageWidth = imageWidth = Resources._90px_Grey_CableAntenaAnalyzer.Width;
            foreach (MenuModeImages selection in _modeSelection)
            {
                bool visible = false;
                string modeName = "";
                string modeToolTipText = "";
                // The enum value doubles as the picture index into ModeImages and as the value
                // returned on click.
                int index = (int)selection;
                switch (selection)
                {
                    case MenuModeImages.CableAntennaAnalyzer:
                        if (SystemConfigurable.AvailableApplications[ApplicationBitMask.VnaApp].IsEnabled)
                        {
                            modeName = "VNA";
                            modeToolTipText = "Advanced Mode";
                            visible = true;
                        }
                        break;
                    case MenuModeImages.HighAccuracyPowerMeter:
                        if (SystemConfigurable.AvailableApplications[ApplicationBitMask.HighAccuracyPM].IsEnabled)
                        {
                            visible = true;
                            modeName = "HIPM";
                            modeToolTipText = "HiPM Mode";
                        }
                        break;
                    case MenuModeImages.PowerMeter:
                        if (SystemConfigurable.AvailableApplications[ApplicationBitMask.PowerMeter].IsEnabled)
                        {
                            visible = true;
                            modeName = "PM";
                            modeToolTipText = "Power Meter Mode";
                        }
                        break;
                    case MenuModeImages.VIP:
                        if (SystemConfigurable.AvailableApplications[ApplicationBitMask.VIP].IsEnabled)
                        {
                            modeName = "VIP";
                            modeToolTipText = "VIP Mode";
                            visible = true;
                        }
                        break;
                    case MenuModeImages.CableAntennaAnalyzerClassic:
                        if (SystemConfigurable.AvailableApplications[ApplicationBitMask.CAClassic].IsEnabled)
                        {
                            visible = true;
                            modeName = "Classic";
                            modeToolTipText = "Classic Mode";
                        }
                        break;
                    case MenuModeImages.Vna:
                        if (SystemConfigurable.AvailableApplications[ApplicationBitMask.uWaveVnaApp].IsEnabled)
                        {
                            visible = true;
                            modeName = "uW VNA";
                            modeToolTipText = "VNA Mode";
                        }
                        break;
                    case MenuModeImages.VVM:
                        if (SystemConfigurable.AvailableApplications[ApplicationBitMask.VVM].IsEnabled)
                        {
                            modeName = "VVM";
                            modeToolTipText = "Vector Voltmeter";
                            visible = true;
                        }
                        break;

                }
                // Modes whose application is not enabled get no item and are not counted, so
                // nrOfImages is the number of visible icons.
                if (visible)
                {
                    nrOfImages++;
                    var tempMenuItem = new iMenuItem
                                           {
                                               ImageIndex = index,
                                               iMenuImages = ModeImages,
                                               Name = modeName,
                                               Tag = null,
                                               Text = modeToolTipText
                                           };
                    _modeMenuPage.Items.Add(tempMenuItem);
                }
            }
            _modeMenuPage.Name = "Modes";
            int imageCount = nrOfImages;
            // With more than five icons the width covers one slot fewer than the item count.
            // Example: a 90-pixel bitmap and 6 icons give imageCount 5 and slot width 96, so the
            // width is 96*5+6 = 486. With 4 icons the width is 94*4+4 = 380.
            if (nrOfImages > 5)
            {
                imageCount = nrOfImages - 1;
            }
            imageWidth = imageWidth + nrOfImages;
            iMenu1.Size = new Size((imageWidth * imageCount) + nrOfImages, originalSize.Height);
            iMenu1.Pages.Add(_modeMenuPage);
            iMenu1.Location = new Point(0, 0);
            // The user control takes the menu's computed size, so the host sees the width that
            // fits the visible icons.
            Size = iMenu1.Size;
            // Scrolling is switched on only for seven or more icons. Dimension lays every item out
            // in one row, one column per item.
            iMenu1.AutoScroll = nrOfImages >= 7;
            iMenu1.Dimension = new Size(nrOfImages, 1);
        }


        /// <summary>
        /// Casts the clicked item's ImageIndex back to MenuModeImages. With no subscribers the
        /// click does nothing.
        /// </summary>
        private void Menu1ItemClicked(iMenuItem selectedMenuItems)
        {
            if(ModeSelectedEvent!=null)
            {
                ModeSelectedEvent(this, new OneParamEventArg<MenuModeImages>((MenuModeImages)selectedMenuItems.ImageIndex));
            }
        }

        private void Menu1Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes designer components only on explicit disposal, then lets the base class release
        /// the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the images to ModeImages in the order VNA, Classic, PM, HiPM, uWVNA, VVM, VIP, so
        /// their positions are 0 to 6. The 550x150 size set here provides the height that
        /// InitializeMenuMode keeps.
        /// </summary>
        private void InitializeComponent()
        {
            tImage9 = new TImage();
            tImage10 = new TImage();
            tImage11 = new TImage();
            tImage12 = new TImage();
            tImage13 = new TImage();
            tImageVVM = new TImage();
            tImageVIP = new TImage();
            ModeImages = new iMenuImages();
            iMenu1 = new iMenu();
            SuspendLayout();
            // 
            // tImage9
            // 
            tImage9.ImageFromResx = "ZENDARO.Gui.Resources.90px-Grey_CableAntenaAnalyzer.png";
            tImage9.Name = "VNA";
            // 
            // tImage10
            // 
            tImage10.ImageFromResx = "ZENDARO.Gui.Resources.90px-Grey_CableAntenaAnalyzer-CLASSIC_OVAL.png";
            tImage10.Name = "Classic";
            // 
            // tImage11
            // 
            tImage11.ImageFromResx = "ZENDARO.Gui.Resources.90px-Grey_PowerMeter.png";
            tImage11.Name = "PM";
            // 
            // tImage12
            // 
            tImage12.ImageFromResx = "ZENDARO.Gui.Resources.90px-Grey_Hi_Accuracy.png";
            tImage12.Name = "HiPM";
            // 
            // tImage13
            // 
            tImage13.ImageFromResx = "ZENDARO.Gui.Resources._90px-Grey_VectorNetworkAnalyzer.png";
            tImage13.Name = "uWVNA";
            // 
            // tImageVVM
            // 
            tImageVVM.ImageFromResx = "ZENDARO.Gui.Resources.90px-Grey_VectorMultimeter.png";
            tImageVVM.Name = "VVM";
            // 
            // tImageVIP
            // 
            tImageVIP.ImageFromResx = "ZENDARO.Gui.Resources.90px-Grey_VIP.png";
            tImageVIP.Name = "VIP";
            // 
            // ModeImages
            // 
            ModeImages.Images.Add(tImage9);
            ModeImages.Images.Add(tImage10);
            ModeImages.Images.Add(tImage11);
            ModeImages.Images.Add(tImage12);
            ModeImages.Images.Add(tImage13);
            ModeImages.Images.Add(tImageVVM);
            ModeImages.Images.Add(tImageVIP);
            // 
            // iMenu1
            // 
            iMenu1.TextAlignment = EvreRex.Common.Layout.Alignment.Center;
            iMenu1.BackColor = Color.FromArgb(201, 201, 201);
            iMenu1.BulletColorBorder = Color.FromArgb(201, 201, 201);
            iMenu1.BulletColorSelected = Color.FromArgb(201, 201, 201);
            iMenu1.BulletColorUnselected = Color.FromArgb(201, 201, 201);
            iMenu1.Dimension = new Size(3, 1);
            iMenu1.Font = new Font("Arial", 9F, FontStyle.Bold | FontStyle.Italic);
            iMenu1.Location = new Point(0, 0);
            iMenu1.Name = "iMenu1";
            iMenu1.ScrollingMode = ScrollModes.LeftAndRight;
            iMenu1.Size = new Size(550, 150);
            iMenu1.TabIndex = 0;
            iMenu1.Click += new EventHandler(Menu1Click);
            iMenu1.ItemClicked += new iMenu.ItemClickedHandler(Menu1ItemClicked);
            // 
            // ModeSelectorControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(201, 201, 201);
            Controls.Add(iMenu1);
            Name = "ModeSelectorControl";
            Size = new Size(550, 150);
            ResumeLayout(false);
        }
    }
}
