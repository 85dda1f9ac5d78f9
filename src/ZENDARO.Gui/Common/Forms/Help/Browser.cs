/*
 * A full-screen help form that shows an HTML file in a WebBrowser under a header with a title and
 * a close button. On Load it navigates to URIPath and pumps messages until the page completes,
 * keeping IsBrowserLoading true so key input is ignored in the meantime. A missing path or file,
 * or a navigation error, shows a short inline HTML message instead. Left and Right move through
 * history, F4 and F5 scroll by injecting Down and Up arrow key events, and Escape or the close
 * button closes the form. Closing detaches the completion handler and disposes the browser.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.Common.Forms.Help
{
    public class Browser : EvreRex.TransparentControls.TForm
    {
        #region Declarations
        /// <summary>
        /// ScrollUp and ScrollDown use this to synthesise a press and release of an arrow key.
        /// </summary>
        [DllImport("CoreDLL.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        private const UInt16 WM_KEYDOWN = 0x100;
        private const UInt16 WM_KEYUP = 0x101;
        private const UInt16 VK_UP = 0x26;
        private const UInt16 VK_DOWN = 0x28;
        /// <summary>
        /// Passed as dwFlags to mark the second keybd_event call as a key release.
        /// </summary>
        private const ushort KEYEVENTF_KEYUP = 2;

        /// <summary>
        /// Both key handlers hold this lock while they act.
        /// </summary>
        private readonly object _lockObj = new object();

        private string _menuTitle;

        private System.ComponentModel.IContainer components;
        private Panel HeaderPanel;
        private EvreRex.TransparentControls.TImageButton CloseButton;
        private DualColorLine dualColorLine1;
        private DualColorLine dualColorLine2;
        private WebBrowser webBrowser1;
        private EvreRex.ToolBar.TImage tImage1;
        private EvreRex.ToolBar.TImage tImage2;
        private EvreRex.TransparentControls.TLabel Title;
        #region The WebKit Browser control doesn't provide a cast indicating the control has finished loading.  
        //Instead, the ReadyState will turn into "metComplete".  
        //Checking the ReadyState property causes our application, which is already spinning within the OnLoad handlers,
        //  to freeze up.  To workaround this we introduced a Boolean.  The event handlers can set or unset it whenever 
        //  it is convenient, and we don't need to freeze up the application.
        #endregion
        internal bool IsBrowserLoading { get; set; }
        #endregion
        
        #region Constructor
        public Browser()
        {
            InitializeComponent();
        }
        #endregion

        #region UI Methods
        /// <summary>
        /// While loading, this returns before setting e.Handled, so keys are left unhandled. Close
        /// runs inside the lock, after Handled is set.
        /// </summary>
        private void BrowserKeyDown(object sender, KeyEventArgs e)
        {
            var eventHandled = true;
            var exitDialog = false;

            if (IsBrowserLoading) return; // Ignore button presses while loading the browser control.

            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    #region System Keys
                    case Keys.Escape:
                    {
                        exitDialog = true;
                        break;
                    }
                    #endregion

                    #region Menu Keys
                    case Keys.Left:
                    {
                        if (webBrowser1.CanGoBack) webBrowser1.GoBack();
                        break;
                    }

                    case Keys.Right:
                    {
                        if (webBrowser1.CanGoForward) webBrowser1.GoForward();
                        break;
                    }

                    default:
                    {
                        // F4 and F5 are matched by numeric key code. Scrolling happens only once
                        // the document is complete, but the key is marked handled either way.
                        var key = Convert.ToInt32(e.KeyCode);
                        if (key == 0x73) // F4
                        {
                            if (webBrowser1.ReadyState == WebBrowserReadyState.Complete)
                            {
                                ScrollDown();
                            }
                        }
                        else if (key == 0x74) // F5
                        {
                            if (webBrowser1.ReadyState == WebBrowserReadyState.Complete)
                            {
                                ScrollUp();
                            }
                        }
                        else
                        {
                            eventHandled = false;
                        }

                        break;
                    }

                    #endregion
                }

                if (eventHandled) e.Handled = true;
                if (exitDialog) Close();
            }
        }

        #endregion
        
        #region Methods
        /// <summary>
        /// A missing file shows a placeholder with MenuTitle in upper case, so MenuTitle must be
        /// non-null before such a call, or ToUpper throws. A navigation failure, such as a path
        /// that is not a valid absolute URI, shows a generic message instead.
        /// </summary>
        internal void OpenURLInBrowser(string filename)
        {
            if (!System.IO.File.Exists(filename))
            {
                webBrowser1.DocumentText =
                    "<html><body><Font size=7>NO HTML " + MenuTitle.ToUpper() +
                    " AVAILABLE</Font><br/></body></html>";
                return;
            }
            try
            {
                webBrowser1.Navigate(new Uri(filename));
            }
            catch (Exception)
            {
                webBrowser1.DocumentText =
                    "<html><body><Font size=7>PROBLEM OPENING THE HTML FILE.</Font><br/></body></html>";
            }
        }
        #endregion

        #region Attributes
        public string URIPath { get; set; }
        
        /// <summary>
        /// Setting this also updates the header label.
        /// </summary>
        public string MenuTitle
        {
            get { return _menuTitle; }
            set
            {
                _menuTitle = value;
                Title.Text = _menuTitle;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// DocumentCompleted is hooked before navigating, so the first load already updates
        /// URIPath. After navigation, the loop pumps messages every 20 ms until ReadyState reaches
        /// Complete; the empty-path case skips the wait. Any exception is swallowed, and the
        /// finally block always clears IsBrowserLoading.
        /// </summary>
        private void BrowserLoad(object sender, EventArgs e)
        {
            IsBrowserLoading = true;
            try
            {
                webBrowser1.DocumentCompleted += WebBrowser1DocumentCompleted;
                if (!String.IsNullOrEmpty(URIPath))
                {
                    OpenURLInBrowser(URIPath);
                    while (webBrowser1.ReadyState != WebBrowserReadyState.Complete)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                }
                else
                {
                    webBrowser1.DocumentText =
                        "<html><body><Font size=7>URI path is Empty</Font><br/></body></html>";
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBrowserLoading = false;
            }
        }

        /// <summary>
        /// Cuts the loaded local path just after the first "html" it contains and stores the result
        /// in URIPath. For example, "/docs/htmlpages/a.htm" becomes "/docs/html". A path with no
        /// "html" leaves URIPath unchanged.
        /// </summary>
        private void WebBrowser1DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url != null)
            {
                var uri = e.Url.LocalPath;
                var x = uri.IndexOf("html", 0, StringComparison.Ordinal);
                if (x >= 0)
                {
                    URIPath = uri.Substring(0, x + 4);
                }
            }

            webBrowser1.BringToFront();
            webBrowser1.Invalidate();
        }

        /// <summary>
        /// Runs on Closing: removes the handler and stops any load before disposing the browser
        /// control.
        /// </summary>
        private void BrowserClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            webBrowser1.DocumentCompleted -= WebBrowser1DocumentCompleted;
            webBrowser1.Stop();
            webBrowser1.Dispose();
        }

        /// <summary>
        /// Injects an Up arrow press and release, then repaints; F5 leads here.
        /// </summary>
        private void ScrollUp()
        {
            keybd_event((byte)VK_UP, (byte)VK_UP, 0, 0);
            keybd_event((byte)VK_UP, (byte)VK_UP, KEYEVENTF_KEYUP, 0);
            webBrowser1.Invalidate();
        }

        /// <summary>
        /// Injects a Down arrow press and release, then repaints; F4 leads here.
        /// </summary>
        private void ScrollDown()
        {
            keybd_event((byte)VK_DOWN, (byte)VK_DOWN, 0, 0);
            keybd_event((byte)VK_DOWN, (byte)VK_DOWN, KEYEVENTF_KEYUP, 0);
            webBrowser1.Invalidate();
        }

        /// <summary>
        /// Every character press is marked handled.
        /// </summary>
        private void BrowserKeyPress(object sender, KeyPressEventArgs e)
        {
            lock (_lockObj)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reuses the Escape path, so a click is also ignored while IsBrowserLoading is true.
        /// </summary>
        private void CloseButtonClick(object sender, EventArgs e)
        {
            BrowserKeyDown(this, new KeyEventArgs(Keys.Escape));
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview lets the form's key handlers see keys before the focused browser. Load,
        /// Closing, KeyPress and KeyDown are wired to their handlers at the end of this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.tImage1 = new EvreRex.ToolBar.TImage();
            this.tImage2 = new EvreRex.ToolBar.TImage();
            this.Title = new EvreRex.TransparentControls.TLabel();
            this.HeaderPanel = new Panel();
            this.CloseButton = new EvreRex.TransparentControls.TImageButton();
            this.dualColorLine2 = new DualColorLine();
            this.dualColorLine1 = new DualColorLine();
            this.webBrowser1 = new WebBrowser();
            this.HeaderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tImage1
            // 
            this.tImage1.ImageFromResx = "ZENDARO.Gui.Resources.button-grey-108-50.png";
            this.tImage1.Name = "Normal";
            // 
            // tImage2
            // 
            this.tImage2.ImageFromResx = "ZENDARO.Gui.Resources.recessed-button-green-108-50.png";
            this.tImage2.Name = "Selected";
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.BackColor = Color.FromArgb(88, 88, 88);
            this.HeaderPanel.Controls.Add(this.Title);
            this.HeaderPanel.Controls.Add(this.CloseButton);
            this.HeaderPanel.Dock = DockStyle.Top;
            this.HeaderPanel.Location = new Point(0, 0);
            this.HeaderPanel.Name = "HeaderPanel";
            this.HeaderPanel.Size = new Size(640, 24);
            // 
            // Title
            // 
            this.Title.BackColor = Color.FromArgb(88, 88, 88);
            this.Title.Dock = DockStyle.Left;
            this.Title.Font = new Font("Arial", 12F, FontStyle.Bold);
            this.Title.ForeColor = SystemColors.Control;
            this.Title.Location = new Point(0, 0);
            this.Title.Name = "Title";
            this.Title.MarginLeftRight = 0;
            this.Title.MarginTopBottom = 0;
            this.Title.TextAlignVertical = StringAlignment.Center;
            this.Title.Size = new Size(244, 24);
            this.Title.Text = "Help";
            // 
            // CloseButton
            // 
            this.CloseButton.Dock = DockStyle.Right;
            this.CloseButton.ImageResxNormal = "ZENDARO.Gui.Resources.X-Close_Window_Grey.png";
            this.CloseButton.ImageResxPressed = "ZENDARO.Gui.Resources.X-Close_Window_Green.png";
            this.CloseButton.Location = new Point(584, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(56, 24);
            this.CloseButton.TabIndex = 2;
            this.CloseButton.Text = "";
            this.CloseButton.Click += new EventHandler(this.CloseButtonClick);
            // 
            // dualColorLine2
            // 
            this.dualColorLine2.ColorBottom = Color.White;
            this.dualColorLine2.ColorTop = Color.FromArgb(96, 96, 96);
            this.dualColorLine2.Dock = DockStyle.Bottom;
            this.dualColorLine2.Location = new Point(0, 478);
            this.dualColorLine2.Name = "dualColorLine2";
            this.dualColorLine2.Size = new Size(640, 2);
            this.dualColorLine2.TabIndex = 4;
            this.dualColorLine2.Text = "dualColorLine2";
            // 
            // dualColorLine1
            // 
            this.dualColorLine1.ColorBottom = Color.White;
            this.dualColorLine1.ColorTop = Color.Black;
            this.dualColorLine1.Dock = DockStyle.Top;
            this.dualColorLine1.Location = new Point(0, 24);
            this.dualColorLine1.Name = "dualColorLine1";
            this.dualColorLine1.Size = new Size(640, 2);
            this.dualColorLine1.TabIndex = 3;
            this.dualColorLine1.Text = "dualColorLine1";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Location = new Point(0, 26);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(640, 452);
            // 
            // Browser
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.BackColor = Color.FromArgb(201, 201, 201);
            this.ClientSize = new Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.dualColorLine2);
            this.Controls.Add(this.dualColorLine1);
            this.Controls.Add(this.HeaderPanel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "Browser";
            this.Text = "HelpForm";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.BrowserLoad);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BrowserClosing);
            this.KeyPress += new KeyPressEventHandler(this.BrowserKeyPress);
            this.KeyDown += new KeyEventHandler(this.BrowserKeyDown);
            this.HeaderPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
