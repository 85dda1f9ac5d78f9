/*
 * Shows a maximized, top-most splash screen while the application loads. A background image
 * rotates through a per-instrument set, drawn at random without repeats until all 17 slots of a
 * cycle are used. A progress bar's title joins the current message with the percentage. Loader
 * code drives the screen through the CrossThreadMethod members: ShowProgress, UpdateImage,
 * DisplayApplicationErrorMessage and StopSplashScreen. Three timers start on Load. timer1 swaps
 * the image, timer3 falls back to the default message unless the last one was transient, and
 * timer2 fires once after three minutes to show a failure image or, for SonicUSB, to warn the user
 * and end the process.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Configurable;
using ZENDARO.Common.Utilities;
using ZENDARO.SysServices;
using EvreRex.TransparentControls;
using System.ComponentModel;
using System.Diagnostics;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO
{
    public class SplashForm : TForm
    {
        /// <summary>
        /// Load centers the bar horizontally and places it 20 px above the bottom: on an 800 x 480
        /// screen it lands at (250, 420).
        /// </summary>
        private const int BarWidth = 300;

        private const int BarHeight = 40;

        /// <summary>
        /// Length of the usage array; NextRandom returns 0 to 16 for every instrument, even when
        /// the dictionary holds fewer images.
        /// </summary>
        private const int MaxImage = 17;

        private const string DefaultProgressMessage = "Application Loading";

        private string _progressMessage = string.Empty;

        private readonly Random _random;

        /// <summary>
        /// One flag per slot already shown in the current cycle.
        /// </summary>
        private bool[] _imageUse;

        private int _percentage;

        /// <summary>
        /// Set by a transient message so that timer3 keeps that message for one extra tick.
        /// </summary>
        private bool _msgTransient;

        private Dictionary<int, Bitmap> _imageDict;

        /// <summary>
        /// Holds the box most recently built by MsgBox.
        /// </summary>
        private static EvreRex.MessageBox.MessageBox _messageBox;

        private IContainer components;

        private EvreRex.ProgressBar.ProgressBar progressBar1;

        private ZENDARO.Gui.Common.Components.TransparentBackground transparentBackground1;

        /// <summary>
        /// Swaps the background image every 6000 ms.
        /// </summary>
        private Timer timer1;

        /// <summary>
        /// Fires after 180000 ms, three minutes, to signal a startup that took too long.
        /// </summary>
        private Timer timer2;

        /// <summary>
        /// Every 2000 ms resets the message and redraws the bar title.
        /// </summary>
        private Timer timer3;
        
        public SplashForm()
        {
            InitializeComponent();
            _imageUse = new bool[MaxImage];
            _random = new Random();
            CreateImageDictionary();
            // Picks a first image before the form is shown; Load picks another, so two slots are
            // used before timer1 first fires.
            UpdateBackgroundImage();

            this.Load += (o, e) =>
                {
                    Cursor.Hide();
                    WindowState = FormWindowState.Maximized;
                    progressBar1.Location = new Point((Screen.PrimaryScreen.Bounds.Width - BarWidth) / 2, Screen.PrimaryScreen.Bounds.Height - BarHeight - 20);
                    progressBar1.Width = BarWidth;
                    progressBar1.Height = BarHeight;
                    _progressMessage = DefaultProgressMessage;
                    // The bar reads 2% until the loader reports a value.
                    _percentage = 2;
                    UpdateBackgroundImage();
                    // The timers start only once the form has loaded, so nothing ticks while it is
                    // being built.
                    timer1.Enabled = true;
                    timer2.Enabled = true;
                    timer3.Enabled = true;
                };
        }

        [CrossThreadMethod]
        public void ShowProgress(int percentage)
        {
            // Kept so the parameterless ShowProgress and the image updates can redraw the same
            // percentage.
            _percentage = percentage;
            progressBar1.Value = percentage;
            SetProgressBarText(percentage.ToString());
        }
        public void SetProgressBarText(string percentage)
        {
            // Example: message "Reading settings" and "40" give "Reading settings ...40%".
            progressBar1.Title = _progressMessage + " ..." + percentage + "%";
        }

        public void ShowProgress()
        {
            // Repaints and timer3 ticks use this overload to redraw the title with the last stored
            // percentage.
            ShowProgress(_percentage);
        }
        /// <summary>
        /// shows progress with given message, during this method the dispay
        /// holding message cannot be updated until this method finishes
        /// </summary>
        public void ShowProgress(String message, bool isTransient)
        {
            // Disabling and re-enabling timer3 restarts its 2 s interval, so a tick already due
            // cannot reset the new message at once.
            timer3.Enabled = false;
            UpdateProgressMessage(message, isTransient);
            ShowProgress();
            timer3.Enabled = true;
        }

        public void UpdateProgressMessage(String message, bool isTransient)
        {
            // Dots are trimmed from both ends because SetProgressBarText adds " ..." itself:
            // "Loading..." becomes "Loading".
            _progressMessage = message.Trim('.');
            // Passing false does not clear a flag set earlier; only Timer3Tick clears it.
            if (isTransient)
            {
                _msgTransient = true;
            }
        }

        public void UpdateMessageToDefault()
        {
            _progressMessage = DefaultProgressMessage;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base method is not called; each paint only refreshes the bar title, and the
            // image itself is drawn in OnPaintBackground.
            ShowProgress();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (BackgroundImage != null)
            {
                // Drawn at its own size from the top-left corner, with no scaling to the client
                // area.
                e.Graphics.DrawImage(BackgroundImage, 0, 0);
            }
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.YellowGreen), ClientRectangle);
            }
            
        }
        private bool IsAllImagesUsed(IEnumerable<bool> images)
        {
            return images.All(t => t);
        }
        private int NextRandom()
        {
            // Starts a new cycle once every slot has been shown, so the retry below always has at
            // least one free slot to reach.
            if (IsAllImagesUsed(_imageUse))
            {
                _imageUse = new bool[MaxImage];
            }
            // The upper bound is exclusive, so the result is 0 to 16.
            var index = _random.Next(0, MaxImage);
            if (index >= 0 && index < MaxImage && _imageUse[index] == false)
            {
                _imageUse[index] = true;
            }
            else
            {
                _imageUse.Initialize();
                // Draws again until it lands on a free slot; with 16 of 17 slots used, each draw
                // succeeds with probability 1/17, so the recursion can run several levels deep.
                index = NextRandom();
            }
            return index;
        }

        private void CreateImageDictionary()
        {
            _imageDict = new Dictionary<int, Bitmap>();
            // Keys must run 0 to Count - 1 without gaps, because UpdateBackgroundImage only
            // range-checks the index.
            switch (SystemConfigurable.InstrumentName)
            {
                case InstrumentEnum.Sonic://17 images
                    _imageDict.Add(0, Gui.Properties.Resources.Splash1);
                    _imageDict.Add(1, Gui.Properties.Resources.Splash2);
                    _imageDict.Add(2, Gui.Properties.Resources.Splash3);
                    _imageDict.Add(3, Gui.Properties.Resources.Splash4);
                    _imageDict.Add(4, Gui.Properties.Resources.Splash5);
                    _imageDict.Add(5, Gui.Properties.Resources.Splash6);
                    _imageDict.Add(6, Gui.Properties.Resources.Splash7);
                    _imageDict.Add(7, Gui.Properties.Resources.Splash8);
                    _imageDict.Add(8, Gui.Properties.Resources.Splash9);
                    _imageDict.Add(9, Gui.Properties.Resources.Splash10);
                    _imageDict.Add(10, Gui.Properties.Resources.Splash11);
                    _imageDict.Add(11, Gui.Properties.Resources.Splash12);
                    _imageDict.Add(12, Gui.Properties.Resources.Splash13);
                    _imageDict.Add(13, Gui.Properties.Resources.Splash14);
                    _imageDict.Add(14, Gui.Properties.Resources.Splash15);
                    _imageDict.Add(15, Gui.Properties.Resources.Splash16);
                    _imageDict.Add(16, Gui.Properties.Resources.Splash17);
                    break;
                // Only 11 entries here, so NextRandom results 11 to 16 leave the current image in
                // place.
                case InstrumentEnum.SonicUSB:
                    _imageDict.Add(0, Gui.Properties.Resources.Splash3);
                    _imageDict.Add(1, Gui.Properties.Resources.Splash4);
                    _imageDict.Add(2, Gui.Properties.Resources.Splash5);
                    _imageDict.Add(3, Gui.Properties.Resources.Splash6);
                    _imageDict.Add(4, Gui.Properties.Resources.Splash7);
                    _imageDict.Add(5, Gui.Properties.Resources.Splash8);
                    _imageDict.Add(6, Gui.Properties.Resources.Splash10);
                    _imageDict.Add(7, Gui.Properties.Resources.Splash11);
                    _imageDict.Add(8, Gui.Properties.Resources.Splash12);
                    _imageDict.Add(9, Gui.Properties.Resources.Splash13);
                    _imageDict.Add(10, Gui.Properties.Resources.Splash17);
                    break;
                default:
                    _imageDict.Add(0, Gui.Properties.Resources.kh_Dalvibex_1);
                    _imageDict.Add(1, Gui.Properties.Resources.kh_Dalvibex_2);
                    _imageDict.Add(2, Gui.Properties.Resources.kh_Dalvibex_3);
                    _imageDict.Add(3, Gui.Properties.Resources.kh_Dalvibex_4);
                    _imageDict.Add(4, Gui.Properties.Resources.kh_Dalvibex_5);
                    _imageDict.Add(5, Gui.Properties.Resources.kh_Dalvibex_6);
                    _imageDict.Add(6, Gui.Properties.Resources.kh_Dalvibex_7);
                    _imageDict.Add(7, Gui.Properties.Resources.kh_Dalvibex_8);
                    _imageDict.Add(8, Gui.Properties.Resources.kh_Dalvibex_9);
                    _imageDict.Add(9, Gui.Properties.Resources.kh_Dalvibex_10);
                    _imageDict.Add(10, Gui.Properties.Resources.kh_Dalvibex_11);
                    _imageDict.Add(11, Gui.Properties.Resources.kh_Dalvibex_12);
                    _imageDict.Add(12, Gui.Properties.Resources.kh_Dalvibex_13);
                    _imageDict.Add(13, Gui.Properties.Resources.kh_Dalvibex_14);
                    _imageDict.Add(14, Gui.Properties.Resources.kh_Dalvibex_15);
                    _imageDict.Add(15, Gui.Properties.Resources.kh_Dalvibex_16);
                    _imageDict.Add(16, Gui.Properties.Resources.kh_Dalvibex_17);
                    break;
            }
        }

        [CrossThreadMethod]
        public void UpdateImage()
        {
            UpdateBackgroundImage();
        }

        [CrossThreadMethod]
        public void StopSplashScreen()
        {
            // The timers are stopped before Close so that none ticks on a closing form.
            timer1.Enabled = false;
            timer2.Enabled = false;
            timer3.Enabled = false;
            Close();
        }

        private void UpdateBackgroundImage()
        {
            var index = NextRandom();
            // An index beyond the dictionary keeps the current BackgroundImage, but its slot still
            // counts as used in the cycle.
            if (index >= 0 && index < _imageDict.Count)
            {
                BackgroundImage = _imageDict[index];
            }
            // Invalidating the overlay and then calling Update repaints at once, instead of
            // waiting for the message loop to get to it.
            transparentBackground1.Invalidate();
            Update();
            SetProgressBarText(_percentage.ToString());
        }

        private Bitmap LoadLastImage()
        {
            // The directory string must end with a path separator, because the file name is
            // appended directly.
            String fileName = Constants.SaveSettingDirectory + "LAST_IMAGE.png";
            Bitmap image = null;
            if (File.Exists(fileName))
            {
                try
                {
                    image = new Bitmap(fileName);
                }
                catch
                {
                    // A file that cannot be loaded as a bitmap is deleted, and null is returned.
                    File.Delete(fileName);
                }
            }
            return image;
        }
        
        private void Timer1Tick(object sender, EventArgs e)
        {
            UpdateBackgroundImage();
        }

        private void Timer2Tick(object sender, EventArgs e)
        {
            ShowLoadingFailImage();
        }

        private void Timer3Tick(object sender, EventArgs e)
        {
            // A transient message survives the first tick after it is set. Any message is replaced
            // by the default on the next tick that finds the flag clear, so a non-transient
            // message lasts at most one interval.
            if (_msgTransient)
            {
                _msgTransient = false;
            }
            else
            {
                UpdateMessageToDefault();
            }
            ShowProgress();
        }

        private void ShowLoadingFailImage()
        {
            // Stopping timer2 makes this run only once, and stopping timer1 keeps the failure
            // image from being replaced; timer3 keeps refreshing the bar.
            timer1.Enabled = false;
            timer2.Enabled = false;
            if (SystemConfigurable.InstrumentName == InstrumentEnum.SonicUSB)
            {
                HandleSonicUSBLoadingFailed();
                return;
            }
            // Sonic uses its own failure image; every other instrument that is not SonicUSB gets
            // the default set's image.
            BackgroundImage = SystemConfigurable.InstrumentName == InstrumentEnum.Sonic
                ? Gui.Properties.Resources.Splash_FailLoadingApp
                : Gui.Properties.Resources.kh_Dalvibex_FailLoadingApp;
            transparentBackground1.Invalidate();
            Update();
            SetProgressBarText(_percentage.ToString());
        }

        private void HandleSonicUSBLoadingFailed()
        {
            // MsgBox builds a fresh box with a single Dismiss button; only the title and text are
            // replaced here.
            var messageBox = MsgBox;
            messageBox.Title = "Application Loading Failure";
            messageBox.Text = "The application is taking longer to start than normal. Select OK to shut down the application into a factory default condition. You will need to restart the S331P application after the shutdown is complete.  If the application does not launch completely after the shutdown, contact Rendalor service. ";
            // ShowDialog blocks until the user closes the box; only then is the last setup removed
            // and the process killed.
            messageBox.ShowDialog(this);
            ApplicationExceptionManager.Instance.RemoveLastSetup();
            // Kill ends the process at once, without closing forms or running normal shutdown.
            Process.GetCurrentProcess().Kill();
        }

        [CrossThreadMethod]
        public void DisplayApplicationErrorMessage(String message, int sec)
        {
            var messageBox = MsgBox;
            messageBox.Text = message;
            // The box closes itself after this many seconds.
            messageBox.AutoCloseDelay = sec;
            messageBox.ShowDialog(this);
        }
        
        static public EvreRex.MessageBox.MessageBox MsgBox
        {
            get
            {
                // Each read builds and styles a new box and replaces the stored one, so a caller's
                // Title or Text changes do not carry over to later uses.
                _messageBox = new EvreRex.MessageBox.MessageBox
                {
                    Theme = EvreRex.MessageBox.Theme.Metal_Cool,
                    FontButtons = new Font("Arial", 11f, FontStyle.Bold),
                    Font = new Font("Arial", 11f, FontStyle.Regular),
                
                    Opacity = 100,
                    AutoSize = true,
                    TextAlignment = StringAlignment.Center,
                    TitleFont = new Font("Arial", 12f, FontStyle.Bold),
                    ThemeColors = 
                {
                    BackColor = Color.FromArgb(88, 88, 88),
                    ButtonColorNormal = 
                    {
                        Color1 = Color.FromArgb(210, 250, 226), 
                        Color2 = Color.FromArgb(118, 149, 100), 
                        Color3 = Color.FromArgb(118, 149, 100), 
                        Color4 = Color.FromArgb(118, 149, 100)
                    }
                }                 
                };
                _messageBox.ThemeColors.ButtonColorSelected.Color1 = Color.FromArgb(250, 250, 250);
                _messageBox.ThemeColors.ButtonColorSelected.Color2 = Color.FromArgb(129, 128, 123);
                _messageBox.ThemeColors.ButtonColorSelected.Color3 = Color.FromArgb(129, 128, 123);
                _messageBox.ThemeColors.ButtonColorSelected.Color4 = Color.FromArgb(129, 128, 123);
                
                _messageBox.ThemeColors.GradientFillFromColor = Color.FromArgb(88, 88, 88);
                _messageBox.ThemeColors.GradientFillToColor = Color.FromArgb(88, 88, 88);
                // Default title and a single Dismiss button; HandleSonicUSBLoadingFailed replaces
                // the title.
                _messageBox.Title = "Application Loading Error";
                _messageBox.Buttons = new[]{"Dismiss"};
               
                // Runs on every access, before the box is returned to the caller for ShowDialog.
                EvreRex.MessageBox.MessageBoxModal.Init();

                return _messageBox;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timers stay disabled here, and the position and size given to progressBar1 are
        /// replaced in Load. progressBar1 is added before the docked transparentBackground1, which
        /// puts it in front of the full-size overlay.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashForm));
            this.progressBar1 = new EvreRex.ProgressBar.ProgressBar();
            this.timer1 = new Timer();
            this.transparentBackground1 = new ZENDARO.Gui.Common.Components.TransparentBackground();
            this.timer2 = new Timer();
            this.timer3 = new Timer();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.BorderColor = Color.YellowGreen;
            this.progressBar1.Font = new Font("Arial", 11f, FontStyle.Bold);
            this.progressBar1.ForeColor = Color.White;
            this.progressBar1.ForeColorEmpty = Color.White;
            this.progressBar1.Location = new Point(183, 168);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Opacity = 30;
            this.progressBar1.Size = new Size(300, 35);
            this.progressBar1.TabIndex = 0;
            this.progressBar1.Title = "Application Loading...";
            // 
            // timer1
            // 
            this.timer1.Interval = 6000;
            this.timer1.Tick += new EventHandler(this.Timer1Tick);
            // 
            // transparentBackground1
            // 
            this.transparentBackground1.Dock = DockStyle.Fill;
            this.transparentBackground1.Location = new Point(0, 0);
            this.transparentBackground1.Name = "transparentBackground1";
            this.transparentBackground1.Opacity = 155;
            this.transparentBackground1.Size = new Size(850, 480);
            this.transparentBackground1.TabIndex = 1;
            this.transparentBackground1.Text = "transparentBackground1";
            // 
            // timer2
            // 
            this.timer2.Interval = 180000;
            this.timer2.Tick += new EventHandler(this.Timer2Tick);
            // 
            // timer3
            // 
            this.timer3.Interval = 2000;
            this.timer3.Tick += new EventHandler(this.Timer3Tick);
            // 
            // SplashForm
            // 
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(850, 480);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.transparentBackground1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashForm";
            this.TopMost = true;
            this.WindowState = FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
