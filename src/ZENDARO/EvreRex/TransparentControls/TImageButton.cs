using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using EvreRex.Common;


namespace EvreRex.TransparentControls
{
    /// <summary>
    /// TImageButton is a button, that uses the png image to draw itself.
    /// Each state (normal, pressed, disabled, focused) can use an image set for this button (from a file, resources or a byte array)
    /// or a static image, common for all TImageButtons. The image set for this button takes precedence over the static one.
    /// If you want to use image source from your VS project resources assigned to this control, you have to set the TImageButton.StaticAssemblyForResources property somewhere in your code first.
    /// </summary>
    public class TImageButton : TButtonBase
    {
        /// <summary>
        /// Assembly searched by the Static*Resx setters; while it is null they search the assembly
        /// that calls the setter instead.
        /// </summary>
        public static Assembly StaticAssemblyForResources = null;

        #region private EventHandler m_PressedHandler (PRESSED) Event

        /// <summary>
        /// Delegate backing the Pressed event.
        /// </summary>
        private EventHandler m_PressedHandler;

        /// <summary>
        /// Raised, when the ImageButton has been pressed.
        /// </summary>
        [Browsable(true)]
        [Description("Raised, when the ImageButton has been pressed.")]
        [Category("Action")]
        public event EventHandler Pressed
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // a subscriber.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_PressedHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_PressedHandler -= value; }
        }

        /// <summary>
        /// Executes the Pressed delegate event signal, if there are any contributors.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        private void RaisePressed()
        {
            // With no subscribers nothing is raised.
            if (m_PressedHandler != null)
                m_PressedHandler(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Constructor of TImageButton.
        /// </summary>
        public TImageButton()
        {
            // Default size of a newly created button is 120 x 50 pixels.
            Size = new Size(120, 50);
        }

        #region Normal state rendering images, settable by TImageButton properties.

        #region ImageResxNormal property

        /// <summary>
        /// Image of normal state image button, loaded from assembly resources, a file or a byte array.
        /// Runtime only.
        /// </summary>
        private PngImage m_PngNormal = null;

        /// <summary>
        /// Image of normal state image button, saved in assembly resources.
        /// Runtime only.
        /// </summary>
        [Category("Image from resources")]
        [Description("Sets the normal image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public virtual string ImageResxNormal
        {
            // The resource name comes from the same m_PngNormal that ImageFileNormal uses, so the
            // two describe one image.
            get { return GetPngImageFromResxString(m_PngNormal); }
            // GetCallingAssembly is evaluated inside this setter, so the resource is looked up in
            // the assembly that assigned the property. The cached m_Image is passed along so it
            // can be replaced with the new source.
            set { SetPngImageFromResxString(ref m_PngNormal, ref m_Image, value, Assembly.GetCallingAssembly()); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageResxNormal()
        {
            // Only a non-empty name is written to the designer code, so an unset image produces no
            // line there.
            return !String.IsNullOrEmpty(ImageResxNormal);
        }

        /// <summary>
        /// Clears the ImageResxNormal.
        /// </summary>
        protected virtual void ResetImageResxNormal()
        {
            // Assigning an empty string goes through the setter, which also updates the cached
            // bitmap.
            ImageResxNormal = String.Empty;
        }
        #endregion


        #region ImageResxPressed

        /// <summary>
        /// Image of pressed state image button, loaded from assembly resources, a file or a byte array.
        /// Runtime only.
        /// </summary>
        private PngImage m_PngPressed = null;

        /// <summary>
        /// Image of pressed state image button, saved in assembly resources.
        /// Runtime only.
        /// </summary>
        [Category("Image from resources")]
        [Description("Sets the pressed image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public virtual string ImageResxPressed
        {
            get { return GetPngImageFromResxString(m_PngPressed); }
            // Shares m_PngPressed with ImageFilePressed; whichever of the two is set last decides
            // the pressed image.
            set { SetPngImageFromResxString(ref m_PngPressed, ref m_ImagePressed, value, Assembly.GetCallingAssembly()); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageResxPressed()
        {
            return !String.IsNullOrEmpty(ImageResxPressed);
        }

        /// <summary>
        /// Clears the ImageResxPressed.
        /// </summary>
        protected virtual void ResetImageResxPressed()
        {
            ImageResxPressed = String.Empty;
        }
        #endregion

        #region ImageResxDisabled

        /// <summary>
        ///  Image of disabled state image button, loaded from assembly resources, a file or a byte array.
        /// Runtime only.
        /// </summary>
        private PngImage m_PngDisabled = null;

        /// <summary>
        ///  Image of disabled state image button, saved in assembly resources.
        /// Runtime only.
        /// </summary>
        [Category("Image from resources")]
        [Description("Sets the disabled image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public virtual string ImageResxDisabled
        {
            get { return GetPngImageFromResxString(m_PngDisabled); }
            // Shares m_PngDisabled with ImageFileDisabled; the last one set wins.
            set { SetPngImageFromResxString(ref m_PngDisabled, ref m_ImageDisabled, value, Assembly.GetCallingAssembly()); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageResxDisabled()
        {
            return !String.IsNullOrEmpty(ImageResxDisabled);
        }

        /// <summary>
        /// Clears the ImageResxDisabled.
        /// </summary>
        protected virtual void ResetImageResxDisabled()
        {
            ImageResxDisabled = String.Empty;
        }
        #endregion

        #region ImageResxFocused

        /// <summary>
        /// Image of Focused state image button, loaded from assembly resources, a file or a byte array.
        /// Runtime only.
        /// </summary>
        private PngImage m_PngFocused = null;

        /// <summary>
        /// Image of Focused state image button, saved in assembly resources.
        /// Runtime only.
        /// </summary>
        [Category("Image from resources")]
        [Description("Sets the focused image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public virtual string ImageResxFocused
        {
            get { return GetPngImageFromResxString(m_PngFocused); }
            // Shares m_PngFocused with ImageFileFocused; the last one set wins.
            set { SetPngImageFromResxString(ref m_PngFocused, ref m_ImageFocused, value, Assembly.GetCallingAssembly()); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageResxFocused()
        {
            return !String.IsNullOrEmpty(ImageResxFocused);
        }

        /// <summary>
        /// Clears the ImageResxFocused.
        /// </summary>
        protected virtual void ResetImageResxFocused()
        {
            ImageResxFocused = String.Empty;
        }
        #endregion
        #endregion

        #region File rendering images, settable by TImageButton properties.

        #region ImageFileNormal property

        /// <summary>
        /// Sets the normal image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).
        /// </summary>
        [Description("Sets the normal image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        [Category("Image by Relative File Path")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public virtual string ImageFileNormal
        {
            // Reads the same m_PngNormal field as ImageResxNormal, so this returns a file path
            // only when the image came from a file.
            get { return GetPngImageFromFileString(m_PngNormal); }
            // Replaces the image that ImageResxNormal may have set, because both write
            // m_PngNormal.
            set { SetPngImageFromFileString(ref m_PngNormal, ref m_Image, value); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageFileNormal()
        {
            return !String.IsNullOrEmpty(ImageFileNormal);
        }

        /// <summary>
        /// Clears the ImageFileNormal.
        /// </summary>
        protected virtual void ResetImageFileNormal()
        {
            ImageFileNormal = String.Empty;
        }
        #endregion

        #region ImageFilePressed

        /// <summary>
        /// Sets the pressed image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).
        /// </summary>
        [Description("Sets the pressed image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        [Category("Image by Relative File Path")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public virtual string ImageFilePressed
        {
            get { return GetPngImageFromFileString(m_PngPressed); }
            set { SetPngImageFromFileString(ref m_PngPressed, ref m_ImagePressed, value); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageFilePressed()
        {
            return !String.IsNullOrEmpty(ImageFilePressed);
        }

        /// <summary>
        /// Clears the ImageFilePressed.
        /// </summary>
        protected virtual void ResetImageFilePressed()
        {
            ImageFilePressed = String.Empty;
        }
        #endregion

        #region ImageFileDisabled

        /// <summary>
        /// Sets the disabled image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).
        /// </summary>
        [Description("Sets the disabled image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        [Category("Image by Relative File Path")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public virtual string ImageFileDisabled
        {
            get { return GetPngImageFromFileString(m_PngDisabled); }
            set { SetPngImageFromFileString(ref m_PngDisabled, ref m_ImageDisabled, value); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageFileDisabled()
        {
            return !String.IsNullOrEmpty(ImageFileDisabled);
        }

        /// <summary>
        /// Clears the ImageFileDisabled.
        /// </summary>
        protected void ResetImageFileDisabled()
        {
            ImageFileDisabled = String.Empty;
        }
        #endregion

        #region ImageFileFocused

        /// <summary>
        /// Sets the focused image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).
        /// </summary>
        [Description("Sets the focused image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        [Category("Image by Relative File Path")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public virtual string ImageFileFocused
        {
            get { return GetPngImageFromFileString(m_PngFocused); }
            set { SetPngImageFromFileString(ref m_PngFocused, ref m_ImageFocused, value); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageFileFocused()
        {
            return !String.IsNullOrEmpty(ImageFileFocused);
        }

        /// <summary>
        /// Clears the ImageFileFocused.
        /// </summary>
        protected virtual void ResetImageFileFocused()
        {
            ImageFileFocused = String.Empty;
        }

        #endregion


        #endregion

        #region Static image source path properties

        #region StaticImageResxNormal

        /// <summary>
        /// Static image for normal state, common for all TImageButtons.
        /// </summary>
        [Description("Static image for normal state, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageResxNormal
        {
            // Static images are shared by every TImageButton, so reading this on any instance
            // gives the same value.
            get { return GetPngImageFromResxString(s_StaticPngNormal); }
            set
            {
                // An assembly set in StaticAssemblyForResources takes precedence over the calling
                // assembly.
                if (StaticAssemblyForResources != null)
                {
                    // The shared image changes for all buttons, but only this instance's cached
                    // m_Image is passed along.
                    SetPngImageFromResxString(ref s_StaticPngNormal, ref m_Image, value, StaticAssemblyForResources);
                    return;
                }
                SetPngImageFromResxString(ref s_StaticPngNormal, ref m_Image, value, Assembly.GetCallingAssembly());
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageResxNormal()
        {
            return !String.IsNullOrEmpty(StaticImageResxNormal);
        }

        /// <summary>
        /// Clears the StaticImageResxNormal.
        /// </summary>
        protected virtual void ResetStaticImageResxNormal()
        {
            StaticImageResxNormal = String.Empty;
        }
        #endregion

        #region StaticImageFileNormal

        /// <summary>
        /// Static image, common for all TImageButtons, that will be displayed as the normal state image.
        /// </summary>
        private static PngImage s_StaticPngNormal = null;

        /// <summary>
        /// Static image for normal state, common for all TImageButtons.
        /// </summary>
        [Description("Static image for normal state, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageFileNormal
        {
            get { return GetPngImageFromFileString(s_StaticPngNormal); }
            // Sets the shared normal image for all buttons. A per-button m_PngNormal still takes
            // precedence when rendering.
            set { SetPngImageFromFileString(ref s_StaticPngNormal, ref m_Image, value); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageFileNormal()
        {
            return !String.IsNullOrEmpty(StaticImageFileNormal);
        }

        /// <summary>
        /// Clears the StaticImageFileNormal.
        /// </summary>
        protected virtual void ResetStaticImageFileNormal()
        {
            StaticImageFileNormal = String.Empty;
        }
        #endregion

        #region StaticImageResxPressed

        /// <summary>
        /// Static image for pressed state, common for all TImageButtons.
        /// </summary>
        [Description("Static image for pressed state, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageResxPressed
        {
            get { return GetPngImageFromResxString(s_StaticPngPressed); }
            set
            {
                // StaticAssemblyForResources takes precedence over the calling assembly, as for
                // the normal image.
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_StaticPngPressed, ref m_ImagePressed, value, StaticAssemblyForResources);
                    return;
                }
                SetPngImageFromResxString(ref s_StaticPngPressed, ref m_ImagePressed, value, Assembly.GetCallingAssembly());
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageResxPressed()
        {
            return !String.IsNullOrEmpty(StaticImageResxPressed);
        }

        /// <summary>
        /// Clears the StaticImageResxPressed.
        /// </summary>
        protected virtual void ResetStaticImageResxPressed()
        {
            StaticImageResxPressed = String.Empty;
        }
        #endregion

        #region StaticImageFilePressed

        /// <summary>
        /// Static image, common for all TImageButtons, that will be displayed as the pressed state image.
        /// </summary>
        private static PngImage s_StaticPngPressed = null;

        /// <summary>
        /// Static image for pressed state, common for all TImageButtons.
        /// </summary>
        [Description("Static image for pressed state, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageFilePressed
        {
            get { return GetPngImageFromFileString(s_StaticPngPressed); }
            // Sets the shared pressed image; a per-button m_PngPressed still takes precedence.
            set { SetPngImageFromFileString(ref s_StaticPngPressed, ref m_ImagePressed, value); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageFilePressed()
        {
            return !String.IsNullOrEmpty(StaticImageFilePressed);
        }

        /// <summary>
        /// Clears the StaticImageFilePressed.
        /// </summary>
        protected virtual void ResetStaticImageFilePressed()
        {
            StaticImageFilePressed = String.Empty;
        }
        #endregion

        #region StaticImageResxFocused

        /// <summary>
        /// Static image for focused state, common for all TImageButtons.
        /// </summary>
        [Description("Static image for focused state, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageResxFocused
        {
            get { return GetPngImageFromResxString(s_StaticPngFocused); }
            set
            {
                // StaticAssemblyForResources takes precedence over the calling assembly.
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_StaticPngFocused, ref m_ImageFocused, value, StaticAssemblyForResources);
                    return;
                }
                SetPngImageFromResxString(ref s_StaticPngFocused, ref m_ImageFocused, value, Assembly.GetCallingAssembly());
            }
        }
        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageResxFocused()
        {
            return !String.IsNullOrEmpty(StaticImageResxFocused);
        }
        /// <summary>
        /// Clears the StaticImageResxFocused.
        /// </summary>
        protected virtual void ResetStaticImageResxFocused()
        {
            StaticImageResxFocused = String.Empty;
        }
        #endregion

        #region StaticImageFileFocused

        /// <summary>
        /// Static image, common for all TImageButtons, that will be displayed in the TImageButton.Focused button state.
        /// </summary>
        private static PngImage s_StaticPngFocused = null;

        /// <summary>
        /// Static image for focused state, common for all TImageButtons.
        /// </summary>
        [Description("Static image for focused state, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageFileFocused
        {
            get { return GetPngImageFromFileString(s_StaticPngFocused); }
            // Sets the shared focused image; a per-button m_PngFocused still takes precedence.
            set { SetPngImageFromFileString(ref s_StaticPngFocused, ref m_ImageFocused, value); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageFileFocused()
        {
            return !String.IsNullOrEmpty(StaticImageFileFocused);
        }

        /// <summary>
        /// Clears the StaticImageFileFocused.
        /// </summary>
        protected virtual void ResetStaticImageFileFocused()
        {
            StaticImageFileFocused = String.Empty;
        }
        #endregion

        #region StaticImageResxDisabled

        /// <summary>
        /// Static image for disabled state, common for all TImageButtons.
        /// </summary>
        [Description("Static image for disabled state, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageResxDisabled
        {
            get { return GetPngImageFromResxString(s_StaticPngDisabled); }
            set
            {
                // StaticAssemblyForResources takes precedence over the calling assembly.
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_StaticPngDisabled, ref m_ImageDisabled, value, StaticAssemblyForResources);
                    return;
                }
                SetPngImageFromResxString(ref s_StaticPngDisabled, ref m_ImageDisabled, value, Assembly.GetCallingAssembly());
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageResxDisabled()
        {
            return !String.IsNullOrEmpty(StaticImageResxDisabled);
        }

        /// <summary>
        /// Clears the StaticImageResxDisabled.
        /// </summary>
        protected virtual void ResetStaticImageResxDisabled()
        {
            StaticImageResxDisabled = String.Empty;
        }
        #endregion

        #region StaticImageFileDisabled

        /// <summary>
        /// Static image, common for all TImageButtons, that will be displayed as the disabled state image.
        /// </summary>
        private static PngImage s_StaticPngDisabled = null;

        /// <summary>
        /// Static image for disabled state, common for all TImageButtons.
        /// </summary>
        [Description("Static image for disabled state, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageFileDisabled
        {
            get { return GetPngImageFromFileString(s_StaticPngDisabled); }
            // Sets the shared disabled image; a per-button m_PngDisabled still takes precedence.
            set { SetPngImageFromFileString(ref s_StaticPngDisabled, ref m_ImageDisabled, value); }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageFileDisabled()
        {
            return !String.IsNullOrEmpty(StaticImageFileDisabled);
        }

        /// <summary>
        /// Clears the StaticImageFileDisabled.
        /// </summary>
        protected virtual void ResetStaticImageFileDisabled()
        {
            StaticImageFileDisabled = String.Empty;
        }
        #endregion

        #region StaticImageResxIcon

        /// <summary>
        /// Static image, common for all TImageButtons, that will be displayed as the Icon
        /// </summary>
        private static PngImage s_StaticPngIcon = null;

        /// <summary>
        /// Static image for icon, common for all TImageButtons.
        /// </summary>
        [Description("Static image for icon, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageResxIcon
        {
            get { return GetPngImageFromResxString(s_StaticPngIcon); }
            set
            {
                // Unlike the other static setters, this one does not return early, so
                // DisposeBitmaps below runs on both branches.
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_StaticPngIcon, ref m_Image, value, StaticAssemblyForResources);
                }
                else
                {
                    SetPngImageFromResxString(ref s_StaticPngIcon, ref m_Image, value, Assembly.GetCallingAssembly());
                }
                // The icon is drawn separately from the state images, so the cached bitmaps are
                // discarded after an icon change.
                DisposeBitmaps();
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageResxIcon()
        {
            return !String.IsNullOrEmpty(StaticImageResxIcon);
        }

        /// <summary>
        /// Clears the StaticImageResxIcon.
        /// </summary>
        protected virtual void ResetStaticImageResxIcon()
        {
            StaticImageResxIcon = String.Empty;
        }
        #endregion

        #region StaticImageFileIcon

        /// <summary>
        /// Static image for icon, common for all TImageButtons.
        /// </summary>
        [Description("Static image for icon, common for all TImageButtons.")]
        [Category("Static images")]
        [Browsable(true)]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", typeof(UITypeEditor))]
        public string StaticImageFileIcon
        {
            get { return GetPngImageFromFileString(s_StaticPngIcon); }
            set
            {
                SetPngImageFromFileString(ref s_StaticPngIcon, ref m_Image, value);
                // Cached bitmaps are discarded after every icon change, including a reset to an
                // empty path.
                DisposeBitmaps();
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeStaticImageFileIcon()
        {
            return !String.IsNullOrEmpty(StaticImageFileIcon);
        }

        /// <summary>
        /// Clears the StaticImageFileIcon.
        /// </summary>
        protected virtual void ResetStaticImageFileIcon()
        {
            StaticImageFileIcon = String.Empty;
        }
        #endregion

        #endregion

        #region Unused properties - designer backward compatibility

        #region ImageDesigner_Anything

        /// <summary>
        /// The normal Image that will be display only in design time.
        /// </summary>
        [Browsable(false)]
        [Obsolete("Please remove this line, the control will use the ImageDesignerOnlyNormal property automatically. That is not serialized in e.g. From1.Designer.cs")]
        public virtual Bitmap ImageDesignerNormal
        {
            get
            {
                // The per-button image takes precedence over the static one. The result is null
                // when neither is set.
                if (m_PngNormal != null)
                {
                    return m_PngNormal.ImageInDesignerOnly;
                }
                if (s_StaticPngNormal != null)
                {
                    return s_StaticPngNormal.ImageInDesignerOnly;
                }
                return null;
            }
            // The assigned value is ignored, so existing designer code that still sets this
            // property keeps compiling and loading.
            set
            {
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageDesignerNormal()
        {
            // Never serialized, so the designer stops writing this obsolete property.
            return false;
        }

        /// <summary>
        /// The normal Image that will be display only in design time.
        /// </summary>
        [Browsable(false)]
        [Description("The normal Image that will be display only in design time.")]
        [Category("Image in Design-time")]
        [Obsolete("Please remove this line, the control will use the ImageNormal property automatically. That is not serialized in e.g. From1.Designer.cs")]
        public virtual Bitmap ImageDesignerOnlyNormal
        {
            // Forwards to ImageDesignerNormal and follows the same per-button-then-static order.
            get { return ImageDesignerNormal; }
            set
            {
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageDesignerOnlyNormal()
        {
            return false;
        }

        /// <summary>
        /// The pressed Image that will be display only in design time.
        /// </summary>
        [Browsable(false)]
        [Description("The pressed Image that will be display only in design time.")]
        [Category("Image in Design-time")]
        [Obsolete("Please remove this line, the control will use the ImagePressed property automatically. That is not serialized in e.g. From1.Designer.cs")]
        public virtual Bitmap ImageDesignerPressed
        {
            get
            {
                // The per-button pressed image takes precedence over the static one; the result is
                // null when neither is set.
                if (m_PngPressed != null)
                {
                    return m_PngPressed.ImageInDesignerOnly;
                }
                if (s_StaticPngPressed != null)
                {
                    return s_StaticPngPressed.ImageInDesignerOnly;
                }
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageDesignerPressed()
        {
            return false;
        }

        /// <summary>
        /// The disabled Image that will be display only in design time.
        /// </summary>
        [Browsable(false)]
        [Description("The disabled Image that will be display only in design time.")]
        [Category("Image in Design-time")]
        [Obsolete("Please remove this line, the control will use the ImageDisabled property automatically. That is not serialized in e.g. From1.Designer.cs")]
        public virtual Bitmap ImageDesignerDisabled
        {
            get
            {
                // The per-button disabled image takes precedence over the static one; the result
                // is null when neither is set.
                if (m_PngDisabled != null)
                {
                    return m_PngDisabled.ImageInDesignerOnly;
                }
                if (s_StaticPngDisabled != null)
                {
                    return s_StaticPngDisabled.ImageInDesignerOnly;
                }
                return null;
            }
            set
            {
            }

        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeImageDesignerDisabled()
        {
            return false;
        }
        #endregion

        #region TextMarginTopBottom

        /// <summary>
        /// Specifies the Top and Bottom margin of te text.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the Top and Bottom margin of te text.")]
        [Browsable(false)]
        [Obsolete("Please use TextMarginTop and TextMarginBottom property instead.")]
        public int TextMarginTopBottom
        {
            get
            {
                // Returns only the top margin; the bottom margin can differ if it was set
                // directly.
                return TextMarginTop;
            }
            set
            {
                // Only TextMarginTop is compared. When the top already equals value, a differing
                // bottom margin is left unchanged.
                if (TextMarginTop != value)
                {
                    TextMarginTop = value;
                    TextMarginBottom = value;

                    // Cached bitmaps are dropped before the redraw so the new margins take effect.
                    DisposeBitmaps();
                    RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeTextMarginTopBottom()
        {
            return false;
        }

        /// <summary>
        /// Clears the TextMarginTopBottom property.
        /// </summary>
        protected virtual void ResetTextMarginTopBottom()
        {
            TextMarginTopBottom = 0;
        }
        #endregion

        #region TextMarginLeftRight
        /// <summary>
        /// Specifies the Left and Right margin for the text.
        /// </summary>
        [Category("Appearance")]
        [Description("Specifies the Left and Right margin for the text.")]
        [Browsable(false)]
        [Obsolete("Please use TextMarginLeft and TextMarginRight property instead.")]
        public int TextMarginLeftRight
        {
            get
            {
                // Returns only the left margin; the right margin can differ if it was set
                // directly.
                return TextMarginLeft;
            }
            set
            {
                // Only TextMarginLeft is compared. When the left already equals value, a differing
                // right margin is left unchanged.
                if (TextMarginLeft != value)
                {
                    TextMarginLeft = value;
                    TextMarginRight = value;

                    DisposeBitmaps();
                    RedrawBackground();
                }
            }
        }

        /// <summary>
        /// Determines wether the property should be serialized.
        /// </summary>
        protected virtual bool ShouldSerializeTextMarginLeftRight()
        {
            return false;
        }

        /// <summary>
        /// Clears the TextMarginLeftRight property.
        /// </summary>
        protected virtual void ResetTextMarginLeftRight()
        {
            TextMarginLeftRight = 0;
        }
        #endregion
        #endregion

        #region Public methods

        #region Image Source loading methods

        /// <summary>
        /// Loads the Disabled state image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="resourceName">The name of the source file.</param>
        /// <param name="redrawRequired">Signals, if the redarw of TImageButton is required.</param>
        public void LoadImageResxDisabledFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // The cached disabled bitmap is dropped first so the next paint renders from the newly
            // loaded source.
            this.DisposeObject<Bitmap>(ref m_ImageDisabled);
            LoadPngImageResxFromAssembly(ref m_PngDisabled, sourceAssembly, resourceName);
            // Pass false to batch several loads and redraw only once after the last one.
            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Loads the Disabled state image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxDisabledFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxDisabledFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads the Focused state image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="redrawRequired">Signals, if the redarw of TImageButton is required.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxFocusedFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // The cached focused bitmap is dropped first so the next paint renders from the new
            // source.
            this.DisposeObject(ref m_ImageFocused);
            LoadPngImageResxFromAssembly(ref m_PngFocused, sourceAssembly, resourceName);
            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Loads the Focused state image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxFocusedFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxFocusedFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads the Normal state image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="redrawRequired">Signals, if the redarw of TImageButton is required.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxNormalFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // The cached normal bitmap is dropped first so the next paint renders from the new
            // source.
            this.DisposeObject(ref m_Image);
            LoadPngImageResxFromAssembly(ref m_PngNormal, sourceAssembly, resourceName);
            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Loads the Normal state from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxNormalFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxNormalFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads the Pressed state image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="redrawRequired">Signals, if the redarw of TImageButton is required.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxPressedFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // The cached pressed bitmap is dropped first so the next paint renders from the new
            // source.
            this.DisposeObject(ref m_ImagePressed);
            LoadPngImageResxFromAssembly(ref m_PngPressed, sourceAssembly, resourceName);
            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Loads the Pressed state image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxPressedFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxPressedFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads the Icon image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="redrawRequired">Signals, if the redarw of TImageButton is required.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxIconFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // The icon is loaded before the cached bitmaps are discarded, so the rebuilt bitmaps
            // already see the new icon.
            LoadPngImageResxFromAssembly(ref m_ImageIcon, sourceAssembly, resourceName);
            DisposeBitmaps();
            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Loads the Icon image from an resource file, stored in sourceAssembly.
        /// </summary>
        /// <param name="sourceAssembly">The Assembly, that contains the source image.</param>
        /// <param name="resourceName">The name of the source file.</param>
        public void LoadImageResxIconFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxIconFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads an .PNG image and stores it as the disabled state image.
        /// </summary>
        /// <param name="sourceArray">Array of bytes, containing the original picture.</param>
        public void LoadImageDisabledFromByteArray(byte[] sourceArray)
        {
            // This overwrites the per-button disabled source through ref. The cached bitmap and
            // redraw are not handled in this method.
            LoadImageFromByteArray(sourceArray, ref m_PngDisabled);
        }

        /// <summary>
        /// Loads an .PNG image and stores it as the focused state image.
        /// </summary>
        /// <param name="sourceArray">Array of bytes, containing the original picture.</param>
        public void LoadImageFocusedFromByteArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_PngFocused);
        }

        /// <summary>
        /// Loads an .PNG image and stores it in the .ImageIcon property.
        /// </summary>
        /// <param name="sourceArray">Array of bytes, containing the original picture.</param>
        public void LoadImageIconFromByteArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_ImageIcon);
        }

        /// <summary>
        /// Loads an .PNG image and stores it as the normal state image.
        /// </summary>
        /// <param name="sourceArray">Array of bytes, containing the original picture.</param>
        public void LoadImageNormalFromByteArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_PngNormal);
        }

        /// <summary>
        /// Loads an .PNG image and stores it as the pressed state image.
        /// </summary>
        /// <param name="sourceArray">Array of bytes, containing the original picture.</param>
        public void LoadImagePressedFromByteArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_PngPressed);
        }
        #endregion

        /// <summary>
        /// Makes the base reset callable publicly.
        /// </summary>
        public void ResetImageAlignment()
        {
            base.ResetImageAlignment();
        }

        /// <summary>
        /// The PerformClick method enables the TImageButton to click itself automatically for the specified time interval (e.g. System.Thread.Sleep() function). 
        /// Doesn't need to have focus to perform Click (just existing but hidden Form, that does not have to be ActiveForm).
        /// </summary>
        /// <param name="pressedTimeout">Time in milliseconds the button stays pressed.</param>
        public void PerformClick(int pressedTimeout)
        {
            // A disabled button ignores the call entirely: no Pressed event, no Click and no state
            // change.
            if (!Enabled)
            {
                return;
            }
            // Goes through the same pressed path as a real click, so Pressed is raised and the
            // pressed image is shown.
            OnMouseDownSimulate();
            // Blocks the calling thread for pressedTimeout milliseconds; with 0, press and release
            // follow at once.
            Thread.Sleep(pressedTimeout);
            // Click is raised while the button still counts as pressed, before the release below.
            OnClick(EventArgs.Empty);
            OnMouseUpSimulate();
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Determining the consitions to paint the button to pressed state.
        /// </summary>
        /// <param name="e">Mouse event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Base handling runs for every mouse button; only the left button changes the pressed
            // state.
            base.OnMouseDown(e);

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Focus is taken before the state changes unless PreventFocus is set.
            if (!PreventFocus)
            {
                Focus();
            }
            m_Pressed = true;

            // Pressed fires on mouse down, before release and before Click.
            RaisePressed();
            // Hover starts true because the pointer is on the control when it is pressed.
            m_Hover = true;
            // Without any pressed image the pressed look equals the normal one, so no redraw is
            // needed.
            if ((m_PngPressed != null) || (s_StaticPngPressed != null))
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Simulates pressing the button down.
        /// </summary>
        protected void OnMouseDownSimulate()
        {
            m_Pressed = true;

            RaisePressed();
            m_Hover = true;
            // Here Pressed is raised before focus is taken, the reverse of the order in
            // OnMouseDown.
            if (!PreventFocus)
            {
                Focus();
            }
            if ((m_PngPressed != null) || (s_StaticPngPressed != null))
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Determining the consitions to paint the button to hover state.
        /// </summary>
        /// <param name="e">Mouse event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Hover is tracked only while a left-button press is in progress.
            if (!m_Pressed)
            {
                return;
            }
            // Contains uses control coordinates; dragging out of the control shows the normal
            // image again, and dragging back in shows the pressed image.
            bool isOver = Contains(e.X, e.Y);

            // A redraw happens only when the pointer crosses the control edge, not on every move.
            if (isOver == m_Hover)
            {
                return;
            }
            m_Hover = isOver;
            if ((m_PngPressed != null) || (s_StaticPngPressed != null))
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Determining the consitions to paint the button to normal (released) state.
        /// </summary>
        /// <param name="e">Mouse event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // The pressed state is cleared on a left release even if the pointer has left the
            // control.
            m_Pressed = false;
            m_Hover = false;
            if ((m_PngPressed != null) || (s_StaticPngPressed != null))
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Simulates releasing the button.
        /// </summary>
        protected void OnMouseUpSimulate()
        {
            m_Pressed = false;
            m_Hover = false;
            if ((m_PngPressed != null) || (s_StaticPngPressed != null))
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Fires the Click event, if necessary.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        /// <summary>
        /// Redraws the Control when getting focus.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // The redraw happens before base handling so the focused image is shown immediately.
            RedrawBackground();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Redraws the Control when losing focus.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // The redraw happens before base handling so the focused image is removed.
            RedrawBackground();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Returns the Image currently displayed on the ImageButton.
        /// </summary>
        protected override Bitmap CurrentImage
        {
            get
            {
                // Priority order is disabled, then pressed with the pointer over the control, then
                // focused, then normal.
                if (!Enabled)
                {
                    return GetCurrentImageDisabled();
                }
                // Pressed alone is not enough; after the pointer is dragged off, the focused or
                // normal image is shown.
                if (m_Pressed && m_Hover)
                {
                    return GetCurrentImagePressed();
                }
                if (Focused)
                {
                    return GetCurrentImageFocused();
                }
                return GetCurrentImageNormal();
            }
        }

        /// <summary>
        /// Gets the current image displayed in Normal mode.
        /// </summary>
        private Bitmap GetCurrentImageNormal()
        {
            // The rendered bitmap is cached in m_Image and built only when it is missing.
            if (Image != null)
            {
                return Image;
            }

            // The per-button source takes precedence over the static one.
            if (m_PngNormal != null)
            {
                RenderImageOnBitmap(out m_Image, m_PngNormal);
            }
            else if (s_StaticPngNormal != null)
            {
                RenderImageOnBitmap(out m_Image, s_StaticPngNormal);
            }
            else
            {
                RenderImageOnBitmap(out m_Image, m_PngNormal);
            }
            return Image;
        }

        /// <summary>
        /// Gets the current image displayed in Disabled mode.
        /// </summary>
        private Bitmap GetCurrentImageDisabled()
        {
            // The cached bitmap is returned if present; otherwise it is rendered once from the
            // per-button or static source.
            if (ImageDisabled != null)
            {
                return ImageDisabled;
            }

            if (m_PngDisabled != null)
            {
                RenderImageOnBitmap(out m_ImageDisabled, m_PngDisabled);
                return ImageDisabled;
            }

            if (s_StaticPngDisabled != null)
            {
                RenderImageOnBitmap(out m_ImageDisabled, s_StaticPngDisabled);
                return ImageDisabled;
            }
            // With no disabled source at all, the normal image is shown.
            return GetCurrentImageNormal();
        }

        /// <summary>
        /// Gets the current image displayed in Pressed mode.
        /// </summary>
        private Bitmap GetCurrentImagePressed()
        {
            if (ImagePressed != null)
            {
                return ImagePressed;
            }

            if (m_PngPressed != null)
            {
                RenderImageOnBitmap(out m_ImagePressed, m_PngPressed);
                return ImagePressed;
            }

            if (s_StaticPngPressed != null)
            {
                RenderImageOnBitmap(out m_ImagePressed, s_StaticPngPressed);
                return ImagePressed;
            }
            // With no pressed source, the normal image is shown.
            return GetCurrentImageNormal();
        }

        /// <summary>
        /// Gets the current image displayed in Focused mode.
        /// </summary>
        private Bitmap GetCurrentImageFocused()
        {
            if (ImageFocused != null)
            {
                return ImageFocused;
            }

            if (m_PngFocused != null)
            {
                RenderImageOnBitmap(out m_ImageFocused, m_PngFocused);
                return ImageFocused;
            }

            if (s_StaticPngFocused != null)
            {
                RenderImageOnBitmap(out m_ImageFocused, s_StaticPngFocused);
                return ImageFocused;
            }
            // With no focused source, the normal image is shown.
            return GetCurrentImageNormal();
        }

        /// <summary>
        /// Draws the Icon at the IconDrawingPosition.
        /// </summary>
        /// <param name="gfx">Graphics to draw on.</param>
        protected override void DrawIcon(Graphics gfx)
        {
            PngImage pngSource = null;

            // The per-button icon takes precedence over the static one; with neither set, nothing
            // is drawn.
            if (ImageIcon != null)
            {
                pngSource = ImageIcon;
            }
            else if (s_StaticPngIcon != null)
            {
                pngSource = s_StaticPngIcon;
            }

            if (pngSource != null)
            {
                {
                    // The icon is drawn at its own pixel size and is not scaled to the control.
                    pngSource.Draw(gfx, new Rectangle(IconDrawingPosition.X, IconDrawingPosition.Y, pngSource.Size.Width, pngSource.Size.Height));
                }
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Disposes the image button.
        /// </summary>
        /// <param name="disposing">True when called from Dispose().</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Images are released only on an explicit Dispose, not from the finalizer path.
                DisposeInternal();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Disposes the per-button source images.
        /// </summary>
        private void DisposeInternal()
        {
            // Only per-button sources are disposed. Static images are shared by all buttons and
            // must outlive any single one.
            this.DisposeObject<PngImage>(ref m_PngDisabled);
            this.DisposeObject<PngImage>(ref m_PngFocused);

            this.DisposeObject<PngImage>(ref m_PngNormal);
            this.DisposeObject<PngImage>(ref m_PngPressed);
        }
        #endregion

        protected override string ControlText
        {
            get { return p.cf(-2030571983); }
        }
    }

}
