/*
 * A toggle key that wraps a docked TPictureBox and shows one of three embedded images: off, on, or
 * pressed while the mouse is down. Mouse down shows the pressed image; mouse up turns an off key
 * on and then raises Click, while on a key that is already on it only puts the on image back. A
 * key goes back to off only when code sets IsOff to true, which also swaps the image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
	/// <summary>
	/// This Component is used to Base a Keyboard Key off of
	/// </summary>
	public partial class KB_FunctionKey : UserControl
	{
        private const string ImageResxPressed = "ZENDARO.Gui.Resources.KB_Key_Function_Pressed.png";
		private const string ImageResxPressedOn = "ZENDARO.Gui.Resources.KB_Key_Function_On.png";
        private const string ImageResxPressedOff = "ZENDARO.Gui.Resources.KB_Key_Function_Off.png";
		private bool _isOff = true;

        /// <summary>
        /// Captured after InitializeComponent so the getter returns the picture box's colour until
        /// a new one is set through ForeColor.
        /// </summary>
        private Color foreColor;
		
		public KB_FunctionKey()
		{
			InitializeComponent();
            tPictureBox1.ImageResx = ImageResxPressedOff;
            foreColor = tPictureBox1.ForeColor;
		}

        public override Font Font
        {
            get { return tPictureBox1.Font; }
            set { tPictureBox1.Font = value; }
        }

        public override Color ForeColor
        {
            get { return foreColor; }
            set { tPictureBox1.ForeColor = foreColor = value; }
        }

        public override string Text
        {
            get { return tPictureBox1.Text; }
            set { tPictureBox1.Text = value; }
        }

	    public bool IsOff
	    {
            get { return _isOff; }
	        set
	        {
	            // The image is only swapped on an actual change, which is why mouse up on a key
	            // already on calls OnMenuButtonPressed directly to replace the pressed image.
	            if (_isOff != value)
	            {
	                _isOff = value;
	                OnMenuButtonPressed();
	            }
	        }
	    }

	    public bool StretchImage
        {
            get { return tPictureBox1.StretchImage; }
            set { tPictureBox1.StretchImage = value; }
        }

        /// <summary>
        /// Write-only; the value goes straight to the picture box.
        /// </summary>
        public EvreRex.Common.Layout.Alignment ImageAlignment
        {
            set { tPictureBox1.ImageAlignment = value; }
        }

		private void OnMenuButtonPressed()
		{
			if(_isOff)
			{
                tPictureBox1.ImageResx = ImageResxPressedOff;
			}
			else
			{
                tPictureBox1.ImageResx = ImageResxPressedOn;
			}
		}
		
		void PictureBox1MouseDown(object sender, MouseEventArgs e)
		{
            tPictureBox1.ImageResx = ImageResxPressed;
		}
		
		void PictureBox1MouseUp(object sender, MouseEventArgs e)
		{
			if(_isOff)
			{
				// Order matters: the key switches to on and shows the on image before Click
				// handlers run, so handlers see IsOff as false.
				IsOff = false;
				this.OnClick(e);
			}
			else
			{
				OnMenuButtonPressed();
			}
		}
	}
}
