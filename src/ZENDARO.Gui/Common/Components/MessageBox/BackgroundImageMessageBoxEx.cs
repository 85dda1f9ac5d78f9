/*
 * Shows a BackgroundImageMessageBox as an overlay on a parent control and removes it again. Show
 * stores the parent and the control to refocus, sizes the overlay to the parent, brings it to the
 * front and disables the parent. End undoes these steps and moves focus back. The constructor
 * creates one overlay and every Show reuses it, so an image and message set through the properties
 * stay for later calls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Components.MessageBox
{
    /// <summary>
    /// 背景图像的扩展类
    /// </summary>
    public class BackgroundImageMessageBoxEx
    {
        /// <summary>
        /// 获取一个值表示当前类是否被激活
        /// </summary>
        public bool Actived
        {
            // True from a Show with a non-null parent until the next End.
            get { return _actived; }
        }

        /// <summary>
        /// 参数构造函数
        /// </summary>
        public BackgroundImageMessageBoxEx()
        {
            _imageControl = new BackgroundImageMessageBox();
        }

        #region Properties

        /// <summary>
        /// 背景图像的设置
        /// </summary>
        public Bitmap BackgroundImage
        {
            set { _imageControl.BackgroundImg = value; }
        }

        /// <summary>
        /// 设置文本信息
        /// </summary>
        public string Message
        {
            set { _imageControl.Message = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// 显示带有背景图像的提示信息框
        /// </summary>
        /// <param name="parent">父容器</param>
        /// <param name="controlOnFocus">焦点</param>
        public void Show(Control parent, Control controlOnFocus)
        {
            if (parent == null)
            {
                // A null parent leaves all state unchanged, Actived included, so a following End
                // does nothing.
                return;
            }

            //获取当前控件，并将背景图像设置为和父容器相同的大小
            _controlWasOnFocus = controlOnFocus;
            _parent = parent;
            _imageControl.Size = parent.Size;

            //将父容器添加子容器，将图像置前
            _parent.Controls.Add(_imageControl);
            _imageControl.BringToFront();
            // Disabling the parent blocks input to it and its children while the overlay covers
            // them; Refresh repaints at once.
            _parent.Enabled = false;
            _parent.Refresh();
            
            //设置当前类状态为激活
            _actived = true;
        }

        /// <summary>
        /// 结束类
        /// </summary>
        public void End()
        {
            // End before any Show, or a second End, returns at once.
            if (!_actived) return;
            // If the overlay is no longer among the parent's controls, the parent is neither
            // re-enabled nor refocused, yet Actived is still cleared below.
            if (_parent != null && _parent.Controls.Contains(_imageControl))
            {
                _parent.Controls.Remove(_imageControl);
                _parent.Enabled = true;
                _parent.Refresh();
                // Focus goes back to the control passed to Show, or to the parent itself when that
                // was null.
                if (_controlWasOnFocus == null)
                    _parent.Focus();
                else{
                    _controlWasOnFocus.Focus();
                }
            }

            _actived = false;
        }
        #endregion

        #region Attributes

        //背景图像
        private readonly BackgroundImageMessageBox _imageControl;
        private Control _parent;
        //提示背景图像类的激活 状态
        private bool _actived;
        private Control _controlWasOnFocus;


        #endregion
    }
}
