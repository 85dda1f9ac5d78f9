using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using EvreRex.Common;
using System.Drawing.Design;
using EvreRex.Common.Drawing;
using System.Threading;
using System.Reflection;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// This is not a standard checkbox, but all object drawing could be customized
    /// by the user;
    /// </summary>
    [DefaultEvent("CheckStateChanged")]
    public class TCheckBox : TButtonBase
    {
        /// <summary>
        /// Raisede, when chekked state of the control has changed.
        /// </summary>
        [Category("Action")]
        [Browsable(true)]
        [Description("Raisede, when chekked state of the control has changed.")]
        public event EventHandler CheckStateChanged;

        private void OnCheckStateChanged()
        {
            if (CheckStateChanged != null)
            {
                CheckStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// When set, all static resource-name setters read their resource from this assembly. When
        /// null, they use the assembly that called the setter, which depends on who assigns the
        /// property.
        /// </summary>
        public static System.Reflection.Assembly StaticAssemblyForResources;

        #region DragonFly images
        /// <summary>
        /// The static images are shared by every TCheckBox in the process. Setting one also clears
        /// this control's cached bitmap for that state through the ref argument. Other instances
        /// keep their own caches until those caches are cleared.
        /// </summary>
        private static PngImage s_ImageChecked;

        /// <summary>
        /// Static image for checked state, common for all TCheckBoxes.
        /// </summary>
        [Category("Static images")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Static image for checked state, common for all TCheckBoxes.")]
        public string StaticImageFileChecked
        {
            get
            {
                return GetPngImageFromFileString(s_ImageChecked);
            }
            set
            {
                // The checked state maps to the base class's "pressed" image slot. The cache
                // m_ImagePressed is passed so the new source is rendered on the next draw.
                SetPngImageFromFileString(ref s_ImageChecked, ref m_ImagePressed, value);
            }
        }
        protected virtual bool ShouldSerializeStaticImageFileChecked()
        {
            return(!String.IsNullOrEmpty(StaticImageFileChecked));
        }
        protected virtual void ResetStaticImageFileChecked()
        {
            StaticImageFileChecked = string.Empty;
        }
        
        /// <summary>
        /// Static image for checked state, common for all TCheckBoxes.
        /// </summary>
        
        [Browsable(true)]
        [Description("Static image for checked state, common for all TCheckBoxes.")]
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string StaticImageResxChecked
        {
            get
            {
                return GetPngImageFromResxString(s_ImageChecked);
            }
            set
            {
                // This order lets a host redirect resource lookups for the static images without
                // changing each call site.
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_ImageChecked, ref m_ImagePressed, value, StaticAssemblyForResources);
                }
                else
                {
                    // GetCallingAssembly is evaluated inside the setter, so it names the assembly
                    // whose code assigned the property. This is often the form's assembly, for
                    // example designer-generated code.
                    SetPngImageFromResxString(ref s_ImageChecked, ref m_ImagePressed, value, Assembly.GetCallingAssembly());
                }
            }
        }
        protected virtual bool ShouldSerializeStaticImageResxChecked()
        {
            return (!String.IsNullOrEmpty(StaticImageResxChecked));
        }
        protected virtual void ResetStaticImageResxChecked()
        {
            StaticImageResxChecked = string.Empty;
        }

        private static PngImage s_ImageUnchecked;
        /// <summary>
        /// Static image for unchecked state, common for all TCheckBoxes.
        /// </summary>
        [Category("Static images")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Static image for unchecked state, common for all TCheckBoxes.")]
        public string StaticImageFileUnchecked
        {
            get
            {
                return GetPngImageFromFileString(s_ImageUnchecked);
            }
            set
            {
                // The unchecked state maps to the base class's normal image slot, m_Image.
                SetPngImageFromFileString(ref s_ImageUnchecked, ref m_Image, value);
            }
        }
        protected virtual bool ShouldSerializeStaticImageFileUnchecked()
        {
            return (!String.IsNullOrEmpty(StaticImageFileUnchecked));
        }
        protected virtual void ResetStaticImageFileUnchecked()
        {
            StaticImageFileUnchecked = string.Empty;
        }

        /// <summary>
        /// Static image for unchecked state, common for all TCheckBoxes.
        /// </summary>
        [Browsable(true)]
        [Description("Static image for unchecked state, common for all TCheckBoxes.")]
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        
        public string StaticImageResxUnchecked
        {
            get
            {
                return GetPngImageFromResxString(s_ImageUnchecked);
            }
            set
            {
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_ImageUnchecked, ref m_Image, value, StaticAssemblyForResources);
                }
                else
                {
                    SetPngImageFromResxString(ref s_ImageUnchecked, ref m_Image, value, Assembly.GetCallingAssembly());
                }
            }
        }
        protected virtual bool ShouldSerializeStaticImageResxUnchecked()
        {
            return (!String.IsNullOrEmpty(StaticImageResxUnchecked));
        }
        protected virtual void ResetStaticImageResxUnchecked()
        {
            StaticImageResxUnchecked = string.Empty;
        }

        static PngImage s_ImageCheckedFocused;

        /// <summary>
        /// Static image for checked focused state, common for all TCheckBoxes.
        /// </summary>
        [Category("Static images")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Static image for checked focused state, common for all TCheckBoxes.")]
        public string StaticImageFileCheckedFocused
        {
            get
            {
                return GetPngImageFromFileString(s_ImageCheckedFocused);
            }
            set
            {
                // Checked and focused maps to the focused-pressed slot of the base class.
                SetPngImageFromFileString(ref s_ImageCheckedFocused, ref m_ImageFocusedPressed, value);
            }
        }
        protected virtual bool ShouldSerializeStaticImageFileCheckedFocused()
        {
            return (!String.IsNullOrEmpty(StaticImageFileCheckedFocused));
        }
        protected virtual void ResetStaticImageFileCheckedFocused()
        {
            StaticImageFileCheckedFocused = string.Empty;
        }

        /// <summary>
        /// Static image for checked focused state, common for all TCheckBoxes.
        /// </summary>
        [Browsable(true)]
        [Description("Static image for checked focused state, common for all TCheckBoxes.")]
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string StaticImageResxCheckedFocused
        {
            get
            {
                return GetPngImageFromResxString(s_ImageCheckedFocused);
            }
            set
            {
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_ImageCheckedFocused, ref m_ImageFocusedPressed, value, StaticAssemblyForResources);
                }
                else
                {
                    SetPngImageFromResxString(ref s_ImageCheckedFocused, ref m_ImageFocusedPressed, value, Assembly.GetCallingAssembly());
                }
            }
        }
        protected virtual bool ShouldSerializeStaticImageResxCheckedFocused()
        {
            return (!String.IsNullOrEmpty(StaticImageResxCheckedFocused));
        }
        protected virtual void ResetStaticImageResxCheckedFocused()
        {
            StaticImageResxCheckedFocused = string.Empty;
        }

        private static PngImage s_ImageUncheckedFocused;
        /// <summary>
        /// Static image for unchecked focused state, common for all TCheckBoxes.
        /// </summary>
        [Category("Static images")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Static image for unchecked focused state, common for all TCheckBoxes.")]
        public string StaticImageFileUncheckedFocused
        {
            get
            {
                return GetPngImageFromFileString(s_ImageUncheckedFocused);
            }
            set
            {
                // Unchecked and focused maps to the plain focused slot.
                SetPngImageFromFileString(ref s_ImageUncheckedFocused, ref m_ImageFocused, value);
            }
        }
        protected virtual bool ShouldSerializeStaticImageFileUncheckedFocused()
        {
            return (!String.IsNullOrEmpty(StaticImageFileUncheckedFocused));
        }
        protected virtual void ResetStaticImageFileUncheckedFocused()
        {
            StaticImageFileUncheckedFocused = string.Empty;
        }

        /// <summary>
        /// Static image for unchecked focused state, common for all TCheckBoxes.
        /// </summary>
        [Browsable(true)]
        [Description("Static image for unchecked focused state, common for all TCheckBoxes.")]
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string StaticImageResxUncheckedFocused
        {
            get
            {
                return GetPngImageFromResxString(s_ImageUncheckedFocused);
            }
            set
            {
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_ImageUncheckedFocused, ref m_ImageFocused, value, StaticAssemblyForResources);
                }
                else
                {
                    SetPngImageFromResxString(ref s_ImageUncheckedFocused, ref m_ImageFocused, value, Assembly.GetCallingAssembly());
                }
            }
        }
        protected virtual bool ShouldSerializeStaticImageResxUncheckedFocused()
        {
            return (!String.IsNullOrEmpty(StaticImageResxUncheckedFocused));
        }
        protected virtual void ResetStaticImageResxUncheckedFocused()
        {
            StaticImageResxUncheckedFocused = string.Empty;
        }

        private static PngImage s_ImageCheckedDisabled;

        #region image checked disabled

        /// <summary>
        /// Static image for checked disabled state, common for all TCheckBoxes.
        /// </summary>
        [Category("Static images")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Static image for checked disabled state, common for all TCheckBoxes.")]
        public string StaticImageFileCheckedDisabled
        {
            get
            {
                return GetPngImageFromFileString(s_ImageCheckedDisabled);
            }
            set
            {
                // Checked and disabled maps to the disabled-pressed slot.
                SetPngImageFromFileString(ref s_ImageCheckedDisabled, ref m_ImageDisabledPressed, value);
            }
        }
        protected virtual bool ShouldSerializeStaticImageFileCheckedDisabled()
        {
            return (!String.IsNullOrEmpty(StaticImageFileCheckedDisabled));
        }
        protected virtual void ResetStaticImageFileCheckedDisabled()
        {
            StaticImageFileCheckedDisabled = string.Empty;
        }

        /// <summary>
        /// Static image for checked disabled state, common for all TCheckBoxes.
        /// </summary>
        [Browsable(true)]
        [Description("Static image for checked disabled state, common for all TCheckBoxes.")]
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        
        public string StaticImageResxCheckedDisabled
        {
            get
            {
                return GetPngImageFromResxString(s_ImageCheckedDisabled);
            }
            set
            {
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_ImageCheckedDisabled, ref m_ImageDisabledPressed, value, StaticAssemblyForResources);
                }
                else
                {
                    SetPngImageFromResxString(ref s_ImageCheckedDisabled, ref m_ImageDisabledPressed, value, Assembly.GetCallingAssembly());
                }
            }
        }
        protected virtual bool ShouldSerializeStaticImageResxCheckedDisabled()
        {
            return (!String.IsNullOrEmpty(StaticImageResxCheckedDisabled));
        }
        protected virtual void ResetStaticImageResxCheckedDisabled()
        {
            StaticImageResxCheckedDisabled = string.Empty;
        }

        private static PngImage s_ImageUncheckedDisabled;
        /// <summary>
        /// Static image for unchecked disabled state, common for all TCheckBoxes.
        /// </summary>
        [Category("Static images")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Static image for unchecked disabled state, common for all TCheckBoxes.")]
        public string StaticImageFileUncheckedDisabled
        {
            get
            {
                return GetPngImageFromFileString(s_ImageUncheckedDisabled);
            }
            set
            {
                // Unchecked and disabled maps to the plain disabled slot.
                SetPngImageFromFileString(ref s_ImageUncheckedDisabled, ref m_ImageDisabled, value);
            }
        }
        protected virtual bool ShouldSerializeStaticImageFileUncheckedDisabled()
        {
            return (!String.IsNullOrEmpty(StaticImageFileUncheckedDisabled));
        }
        protected virtual void ResetStaticImageFileUncheckedDisabled()
        {
            StaticImageFileUncheckedDisabled = string.Empty;
        }

        /// <summary>
        /// Static image for unchecked disabled state, common for all TCheckBoxes.
        /// </summary>
        [Browsable(true)]
        [Description("Static image for unchecked disabled state, common for all TCheckBoxes.")]
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        
        public string StaticImageResxUncheckedDisabled
        {
            get
            {
                return GetPngImageFromResxString(s_ImageUncheckedDisabled);
            }
            set
            {
                if (StaticAssemblyForResources != null)
                {
                    SetPngImageFromResxString(ref s_ImageUncheckedDisabled, ref m_ImageDisabled, value, StaticAssemblyForResources);
                }
                else
                {
                    SetPngImageFromResxString(ref s_ImageUncheckedDisabled, ref m_ImageDisabled, value, Assembly.GetCallingAssembly());
                }
            }
        }
        protected virtual bool ShouldSerializeStaticImageResxUncheckedDisabled()
        {
            return (!String.IsNullOrEmpty(StaticImageResxUncheckedDisabled));
        }
        protected virtual void ResetStaticImageResxUncheckedDisabled()
        {
            StaticImageResxUncheckedDisabled = string.Empty;
        }

        #endregion


        #endregion

        /// <summary>
        /// Specifies the chekbox's state.
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        [Description("Specifies the chekbox's state.")]
        public bool Checked
        {
            get
            {
                return m_Pressed;
            }
            set
            {
                if (m_Pressed != value)
                {
                    // Checked is stored in the base class's pressed flag, so everything in
                    // TButtonBase that reads m_Pressed treats a checked box as a held-down button.
                    m_Pressed = value;
                    // The hover flag is kept equal to the checked state.
                    m_Hover = m_Pressed;
                    // The redraw comes before the event, so handlers see the new face already
                    // requested. The event only fires on a real change; assigning the same value
                    // does nothing.
                    RedrawBackground();
                    
                    OnCheckStateChanged();
                }
            }
        }
        /// <summary>
        /// Only true is written by the designer, because false is the reset value.
        /// </summary>
        protected virtual bool ShouldSerializeChecked()
        {
            return (Checked);
        }
        protected virtual void ResetChecked()
        {
            Checked = false;
        }

        /// <summary>
        /// This fixed text is returned by the ControlText override, whatever the instance is
        /// called.
        /// </summary>
        protected override string ControlText
        {
            get { return "TCheckBox"; }
        }

        protected PngImage m_DefaultPngChecked;
        protected PngImage m_DefaultPngUnchecked;

        /// <summary>
        /// The default size is 120 by 30. The text is placed left of middle and the image at the
        /// top left, to fit a box-and-label layout; both can be changed at design time.
        /// </summary>
        public TCheckBox()
        {
            Size = new Size(120, 30);

            // just a basic text alignment and image alignment for TCheckBox
            // the user can change these settings in the design time;
            TextAlignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            ImageAlignment = EvreRex.Common.Layout.Alignment.TopLeft;
        }

        /// <summary>
        /// This per-control unchecked source image takes priority over s_ImageUnchecked when
        /// drawing.
        /// </summary>
        PngImage m_ImageUnchecked;

        #region Image property sets

        /// <summary>
        /// Sets the unchecked image to a file, specified by a path relative to the
        /// currently executing assembly's codebase (build output directory).
        /// </summary>
        [Category("Image by Relative File Path")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the unchecked image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        public string ImageFileUnchecked
        {
            get
            {
                return GetPngImageFromFileString(m_ImageUnchecked);
            }
            set
            {
                // Passing m_Image disposes the cached bitmap so that the next draw renders from
                // the new file.
                SetPngImageFromFileString(ref m_ImageUnchecked, ref m_Image, value);
            }
        }
        protected virtual bool ShouldSerializeImageFileUnchecked()
        {
            return (!String.IsNullOrEmpty(ImageFileUnchecked));
        }
        protected virtual void ResetImageFileUnchecked()
        {
            ImageFileUnchecked = string.Empty;
        }

        PngImage m_ImageUncheckedFocused;
        /// <summary>
        /// Sets the unchecked image to a file, specified by a path relative to the
        /// currently executing assembly's codebase (build output directory).
        /// </summary>
        [Category("Image by Relative File Path")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the unchecked image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        public string ImageFileUncheckedFocused
        {
            get
            {
                return GetPngImageFromFileString(m_ImageUncheckedFocused);
            }
            set
            {
                SetPngImageFromFileString(ref m_ImageUncheckedFocused, ref m_ImageFocused, value);
            }
        }
        protected virtual bool ShouldSerializeImageFileUncheckedFocused()
        {
            return (!String.IsNullOrEmpty(ImageFileUncheckedFocused));
        }
        protected virtual void ResetImageFileUncheckedFocused()
        {
            ImageFileUncheckedFocused = string.Empty;
        }

        PngImage m_ImageChecked;
        /// <summary>
        /// Sets the checked image to a file, specified by a path relative to the
        /// currently executing assembly's codebase (build output directory).
        /// </summary>
        [Category("Image by Relative File Path")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the checked image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        public string ImageFileChecked
        {
            get
            {
                return GetPngImageFromFileString(m_ImageChecked);
            }
            set
            {
                SetPngImageFromFileString(ref m_ImageChecked, ref m_ImagePressed, value);
            }
        }
        protected virtual bool ShouldSerializeImageFileChecked()
        {
            return (!String.IsNullOrEmpty(ImageFileChecked));
        }
        protected virtual void ResetImageFileChecked()
        {
            ImageFileChecked = string.Empty;
        }

        PngImage m_ImageCheckedFocused;

        /// <summary>
        /// Sets the checked and focused image to a file, specified by a path relative to the
        /// currently executing assembly's codebase (build output directory).
        /// </summary>
        [Category("Image by Relative File Path")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the checked and focused image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        public string ImageFileCheckedFocused
        {
            get
            {
                return GetPngImageFromFileString(m_ImageCheckedFocused);
            }
            set
            {
                SetPngImageFromFileString(ref m_ImageCheckedFocused, ref m_ImageFocusedPressed, value);
            }
        }
        protected virtual bool ShouldSerializeImageFileCheckedFocused()
        {
            return (!String.IsNullOrEmpty(ImageFileCheckedFocused));
        }
        protected virtual void ResetImageFileCheckedFocused()
        {
            ImageFileCheckedFocused = string.Empty;
        }

        PngImage m_ImageCheckedDisabled;

        /// <summary>
        /// Sets the checked and disabled image to a file, specified by a path relative to the
        /// currently executing assembly's codebase (build output directory).
        /// </summary>
        [Category("Image by Relative File Path")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the checked and disabled image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        public string ImageFileCheckedDisabled
        {
            get
            {
                return GetPngImageFromFileString(m_ImageCheckedDisabled);
            }
            set
            {
                SetPngImageFromFileString(ref m_ImageCheckedDisabled, ref m_ImageDisabledPressed, value);
            }
        }
        protected virtual bool ShouldSerializeImageFileCheckedDisabled()
        {
            return (!String.IsNullOrEmpty(ImageFileCheckedDisabled));
        }
        protected virtual void ResetImageFileCheckedDisabled()
        {
            ImageFileCheckedDisabled = string.Empty;
        }

        PngImage m_ImageUncheckedDisabled;

        /// <summary>
        /// Sets the unchecked and disabled image to a file, specified by a path relative to the
        /// currently executing assembly's codebase (build output directory).
        /// </summary>
        [Category("Image by Relative File Path")]
        [Editor("EvreRex.Common.FileEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the unchecked and disabled image to a file, specified by a path relative to the currently executing assembly's codebase (build output directory).")]
        public string ImageFileUncheckedDisabled
        {
            get
            {
                return GetPngImageFromFileString(m_ImageUncheckedDisabled);
            }
            set
            {
                SetPngImageFromFileString(ref m_ImageUncheckedDisabled, ref m_ImageDisabled, value);
            }
        }
        protected virtual bool ShouldSerializeImageFileUncheckedDisabled()
        {
            return (!String.IsNullOrEmpty(ImageFileUncheckedDisabled));
        }
        protected virtual void ResetImageFileUncheckedDisabled()
        {
            ImageFileUncheckedDisabled = string.Empty;
        }

        /// <summary>
        /// Sets the unchecked image to a resource stored in the currently executing assembly. The string is the resource name
        /// that is used to identify the image in the resource manifest.
        /// </summary>
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the unchecked image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        public string ImageResxUnchecked
        {
            get
            {
                return GetPngImageFromResxString(m_ImageUnchecked);
            }
            set
            {
                // Unlike the static setters, this ignores StaticAssemblyForResources and always
                // uses the assembly of the caller assigning the property.
                SetPngImageFromResxString(ref m_ImageUnchecked, ref m_Image, value, Assembly.GetCallingAssembly());
            }
        }
        protected virtual bool ShouldSerializeImageResxUnchecked()
        {
            return (!String.IsNullOrEmpty(ImageResxUnchecked));
        }
        protected virtual void ResetImageResxUnchecked()
        {
            ImageResxUnchecked = string.Empty;
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        public void LoadImageResxUncheckedFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxUncheckedFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        /// <param name="redrawRequired">indicates whether the control should redraw after the image was loaded or not.</param>
        public void LoadImageResxUncheckedFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // set the image field to null to force redraw
            DisposeObject(ref m_Image);
            // If the resource is not found, the behaviour depends on LoadPngImageResxFromAssembly.
            // If it leaves the field null, the next draw falls back to the static or built-in
            // image.
            LoadPngImageResxFromAssembly(ref m_ImageUnchecked, sourceAssembly, resourceName);
            
            if (redrawRequired)
            {
                RedrawBackground();
            }
        }


        /// <summary>
        /// Sets the unchecked and focused image to a resource stored in the currently executing assembly. The string is the resource name
        /// that is used to identify the image in the resource manifest.
        /// </summary>
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the unchecked and focused image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        public string ImageResxUncheckedFocused
        {
            get
            {
                return GetPngImageFromResxString(m_ImageUncheckedFocused);
            }
            set
            {
                SetPngImageFromResxString(ref m_ImageUncheckedFocused, ref m_ImageFocused, value, Assembly.GetCallingAssembly());
            }
        }
        protected virtual bool ShouldSerializeImageResxUncheckedFocused()
        {
            return (!String.IsNullOrEmpty(ImageResxUncheckedFocused));
        }
        protected virtual void ResetImageResxUncheckedFocused()
        {
            ImageResxUncheckedFocused = string.Empty;
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        public void LoadImageResxUncheckedFocusedFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxUncheckedFocusedFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        /// <param name="redrawRequired">indicates whether the control should redraw after the image was loaded or not.</param>
        public void LoadImageResxUncheckedFocusedFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // set the image field to null to force redraw
            DisposeObject(ref m_ImageFocused);
            LoadPngImageResxFromAssembly(ref m_ImageUncheckedFocused, sourceAssembly, resourceName);            

            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Sets the checked image to a resource stored in the currently executing assembly. The string is the resource name
        /// that is used to identify the image in the resource manifest.
        /// </summary>
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the checked image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        public string ImageResxChecked
        {
            get
            {
                return GetPngImageFromResxString(m_ImageChecked);
            }
            set
            {
                SetPngImageFromResxString(ref m_ImageChecked, ref m_ImagePressed, value, Assembly.GetCallingAssembly());
            }
        }
        protected virtual bool ShouldSerializeImageResxChecked()
        {
            return (!String.IsNullOrEmpty(ImageResxChecked));
        }
        protected virtual void ResetImageResxChecked()
        {
            ImageResxChecked = string.Empty;
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        public void LoadImageResxCheckedFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxCheckedFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        /// <param name="redrawRequired">indicates whether the control should redraw after the image was loaded or not.</param>
        public void LoadImageResxCheckedFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // set the image field to null to force redraw
            DisposeObject(ref m_ImagePressed);
            LoadPngImageResxFromAssembly(ref m_ImageChecked, sourceAssembly, resourceName);                        
            
            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Sets the checked and focused image to a resource stored in the currently executing assembly. The string is the resource name
        /// that is used to identify the image in the resource manifest.
        /// </summary>
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the checked and focused image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        public string ImageResxCheckedFocused
        {
            get
            {
                return GetPngImageFromResxString(m_ImageCheckedFocused);
            }
            set
            {
                SetPngImageFromResxString(ref m_ImageCheckedFocused, ref m_ImageFocusedPressed, value, Assembly.GetCallingAssembly());
            }
        }
        protected virtual bool ShouldSerializeImageResxCheckedFocused()
        {
            return (!String.IsNullOrEmpty(ImageResxCheckedFocused));
        }
        protected virtual void ResetImageResxCheckedFocused()
        {
            ImageResxCheckedFocused = string.Empty;
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        public void LoadImageResxCheckedFocusedFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxCheckedFocusedFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        /// <param name="redrawRequired">indicates whether the control should redraw after the image was loaded or not.</param>
        public void LoadImageResxCheckedFocusedFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // set the image field to null to force redraw
            DisposeObject(ref m_ImageFocusedPressed);
            LoadPngImageResxFromAssembly(ref m_ImageCheckedFocused, sourceAssembly, resourceName);

            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Sets the checked and disabled image to a resource stored in the currently executing assembly. The string is the resource name
        /// that is used to identify the image in the resource manifest.
        /// </summary>
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the checked and disabled image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        public string ImageResxCheckedDisabled
        {
            get
            {
                return GetPngImageFromResxString(m_ImageCheckedDisabled);
            }
            set
            {
                SetPngImageFromResxString(ref m_ImageCheckedDisabled, ref m_ImageDisabledPressed, value, Assembly.GetCallingAssembly());
            }
        }
        protected virtual bool ShouldSerializeImageResxCheckedDisabled()
        {
            return (!String.IsNullOrEmpty(ImageResxCheckedDisabled));
        }
        protected virtual void ResetImageResxCheckedDisabled()
        {
            ImageResxCheckedDisabled = string.Empty;
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        public void LoadImageResxCheckedDisabledFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxCheckedDisabledFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        /// <param name="redrawRequired">indicates whether the control should redraw after the image was loaded or not.</param>
        public void LoadImageResxCheckedDisabledFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // set the image field to null to force redraw
            DisposeObject(ref m_ImageDisabledPressed);
            LoadPngImageResxFromAssembly(ref m_ImageCheckedDisabled, sourceAssembly, resourceName);

            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Sets the unchecked and disabled image to a resource stored in the currently executing assembly. The string is the resource name
        /// that is used to identify the image in the resource manifest.
        /// </summary>
        [Category("Image from resources")]
        [Editor("EvreRex.Common.FileResxEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [Browsable(true)]
        [Description("Sets the unchecked and disabled image to a resource stored in the currently executing assembly. The string is the resource name that is used to identify the image in the resource manifest.")]
        public string ImageResxUncheckedDisabled
        {
            get
            {
                return GetPngImageFromResxString(m_ImageUncheckedDisabled);
            }
            set
            {
                SetPngImageFromResxString(ref m_ImageUncheckedDisabled, ref m_ImageDisabled, value, Assembly.GetCallingAssembly());
            }
        }
        protected virtual bool ShouldSerializeImageResxUncheckedDisabled()
        {
            return (!String.IsNullOrEmpty(ImageResxUncheckedDisabled));
        }
        protected virtual void ResetImageResxUncheckedDisabled()
        {
            ImageResxUncheckedDisabled = string.Empty;
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        public void LoadImageResxUncheckedDisabledFromAssembly(Assembly sourceAssembly, string resourceName)
        {
            LoadImageResxUncheckedDisabledFromAssembly(sourceAssembly, resourceName, true);
        }

        /// <summary>
        /// Loads image from some assembly
        /// </summary>
        /// <param name="sourceAssembly">The assembly containing the resource</param>
        /// <param name="resourceName">The name of the resource - like: "From5.Resources.arrow_up.png"</param>
        /// <param name="redrawRequired">indicates whether the control should redraw after the image was loaded or not.</param>
        public void LoadImageResxUncheckedDisabledFromAssembly(Assembly sourceAssembly, string resourceName, bool redrawRequired)
        {
            // set the image field to null to force redraw
            DisposeObject(ref m_ImageDisabled);
            LoadPngImageResxFromAssembly(ref m_ImageUncheckedDisabled, sourceAssembly, resourceName);
            if (redrawRequired)
            {
                RedrawBackground();
            }
        }

        /// <summary>
        /// Loads the image from a raw byte array.
        /// </summary>
        /// <param name="sourceArray">Source array.</param>
        public void LoadImageCheckedFromArray(byte[] sourceArray)
        {
            // Whether a previously rendered checked bitmap is replaced depends on
            // LoadImageFromByteArray, since the cache slot m_ImagePressed is not passed.
            LoadImageFromByteArray(sourceArray, ref m_ImageChecked);
        }

        /// <summary>
        /// Loads the image from a raw byte array.
        /// </summary>
        /// <param name="sourceArray">Source array.</param>
        public void LoadImageCheckedFocusedFromArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_ImageCheckedFocused);
        }

        /// <summary>
        /// Loads the image from a raw byte array.
        /// </summary>
        /// <param name="sourceArray">Source array.</param>
        public void LoadImageUncheckedFromArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_ImageUnchecked);
        }

        /// <summary>
        /// Loads the image from a raw byte array.
        /// </summary>
        /// <param name="sourceArray">Source array.</param>
        public void LoadImageUncheckedFocusedFromArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_ImageUncheckedFocused);
        }

        /// <summary>
        /// Loads the image from a raw byte array.
        /// </summary>
        /// <param name="sourceArray">Source array.</param>
        public void LoadImageCheckedDisabledFromArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_ImageCheckedDisabled);
        }

        /// <summary>
        /// Loads the image from a raw byte array.
        /// </summary>
        /// <param name="sourceArray">Source array.</param>
        public void LoadImageUncheckedDisabledFromArray(byte[] sourceArray)
        {
            LoadImageFromByteArray(sourceArray, ref m_ImageUncheckedDisabled);
        }

        /// <summary>
        /// This is for design-time display only. It returns the per-control image, otherwise the
        /// static one, otherwise null. The setter ignores its value, so assigning it in code has no
        /// effect.
        /// </summary>
        [Category("Image in Design-time")]
        [Browsable(false)]
        [Description("The Image that will display only in design time.")]
        [Obsolete("Please remove this line, the control will use the ImageUnchecked property automatically. That is not serialized in e.g. From1.Designer.cs")]
        public Bitmap ImageUnchecked
        {
            get
            {
                if (m_ImageUnchecked != null)
                {
                    return m_ImageUnchecked.ImageInDesignerOnly;
                }
                else
                {
                    if (s_ImageUnchecked != null)
                    {
                        return s_ImageUnchecked.ImageInDesignerOnly;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            set
            {
                // this property will not be serialized
            }
        }
        /// <summary>
        /// This always returns false so the designer never writes this property.
        /// </summary>
        [Obsolete("Please remove this line, the control will use the ImageUnchecked property automatically. That is not serialized in e.g. From1.Designer.cs")]
        protected virtual bool ShouldSerializeImageUnchecked()
        {
            // this property will not be serialized
            return (false);
        }

        /// <summary>
        /// This reads through to ImageUnchecked, and like it, its setter ignores the value.
        /// </summary>
        [Browsable(false)]
        [Category("Image in Design-time")]
        [Description("The Image that will display only in design time.")]
        public Bitmap ImageUncheckedDesignerOnly
        {
            get
            {
                return (ImageUnchecked);
            }
            set
            {
                // this property will not be serialized
            }
        }
        protected virtual bool ShouldSerializeImageUncheckedDesignerOnly()
        {
            // this property will not be serialized
            return (false);
        }

        /// <summary>
        /// This is the checked counterpart of ImageUnchecked, with the same lookup order:
        /// per-control, then static, then null.
        /// </summary>
        [Category("Image in Design-time")]
        [Browsable(false)]
        [Description("The Image that will display only in design time.")]
        [Obsolete("Please remove this line, the control will use the ImageChecked property automatically. That is not serialized in e.g. From1.Designer.cs")]
        public Bitmap ImageChecked
        {
            get
            {
                if (m_ImageChecked != null)
                {
                    return m_ImageChecked.ImageInDesignerOnly;
                }
                else
                {
                    if (s_ImageChecked != null)
                    {
                        return s_ImageChecked.ImageInDesignerOnly;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            set
            {
                // this property will not be serialized
            }
        }
        protected virtual bool ShouldSerializeImageChecked()
        {
            // this property will not be serialized
            return (false);
        }

        /// <summary>
        /// This reads through to ImageChecked, and its setter ignores the value.
        /// </summary>
        [Category("Image in Design-time")]
        [Browsable(false)]
        [Description("The Image that will display only in design time.")]
        [Obsolete("Please remove this line, the control will use the ImageChecked property automatically. That is not serialized in e.g. From1.Designer.cs")]
        public Bitmap ImageCheckedDesignerOnly
        {
            get
            {
                return (ImageChecked);
            }
            set
            {
                // this property will not be serialized
            }
        }
        protected virtual bool ShouldSerializeImageCheckedDesignerOnly()
        {
            // this property will not be serialized
            return (false);
        }
        #endregion


        /// <summary>
        /// This runs on the calling thread and blocks it for pressedTimeout milliseconds. On the UI
        /// thread, no repaint happens during the pause. Nothing happens when the control is
        /// disabled.
        /// </summary>
        public void PerformClick(int pressedTimeout)
        {
            if (Enabled == true)
            {
                // The simulated press already goes through Check, so only the base click handling
                // runs afterwards and Check is not called a second time.
                OnMouseDownSimulate();
                Thread.Sleep(pressedTimeout);
                base.OnClick(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Focus is taken for any mouse button unless PreventFocus is set. Only the left button
        /// goes on to set hover and reach the base handler.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!PreventFocus)
            {
                Focus();
            }

            if (e.Button != MouseButtons.Left)
                return;

            m_Hover = true;
            base.OnMouseDown(e);
        }

        /// <summary>
        /// This toggles through Check instead of going through OnMouseDown, because there are no
        /// real mouse event arguments to pass on.
        /// </summary>
        protected virtual void OnMouseDownSimulate()
        { 
            Check();
            // Setting Checked already syncs the hover flag on a change; this line repeats the
            // sync.
            m_Hover = m_Pressed;

            // we don't call the OnMouseDown(e) method here neither the the base one
            // as this button is used with a simulation of the Button (i.e. e.Clicks property
            if (!PreventFocus)
            {
                Focus();
            }
        }

        /// <summary>
        /// When the left button is held and the pointer leaves the control's area, the hover flag
        /// is cleared.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e.Button != MouseButtons.Left)
                return;

            if (Contains(e.X, e.Y) == false)
            {
                m_Hover = false;
            }
        }

        /// <summary>
        /// Right and middle button releases are swallowed, so the base class only sees left-button
        /// releases, matching OnMouseDown.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The toggle happens after the base Click handlers run, so Click subscribers still see the
        /// old Checked value.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            Check();
        }

        /// <summary>
        /// This is the single toggle point for clicks. It is virtual so a subclass can change the
        /// toggle rule, for example to stop unchecking.
        /// </summary>
        protected virtual void Check()
        {
            Checked = !Checked;                                   
        }

        /// <summary>
        /// The control redraws on both focus changes because CurrentImage picks a different face
        /// when Focused changes.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            RedrawBackground();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            RedrawBackground();
            base.OnLostFocus(e);
        }


        #region Draw
        /// <summary>
        /// Picks the face by priority: disabled beats focused, focused beats plain, and within each
        /// the Checked flag (m_Pressed) chooses the checked or unchecked image. A control that is
        /// both disabled and focused always shows the disabled image.
        /// </summary>
        protected override Bitmap CurrentImage
        {
            get
            {
                Bitmap result;
                {                    
                    if (!Enabled)
                    {
                        if (m_Pressed)
                        {
                            result = GetCheckedDisabled();
                        }
                        else
                        {
                            result = GetUncheckedDisabled();
                        }
                    }
                    else if (Focused)
                    {
                        if (m_Pressed)
                        {
                            result = GetCheckedFocused();
                        }
                        else
                        {
                            result = GetUncheckedFocused();
                        }
                    }
                    else if (m_Pressed)
                    {
                        result = GetChecked();
                    }
                    else
                    {
                        result = GetUnchecked();
                    }
                }
                return (result);
            }
        }



        //UncheckedDisabled
        private Bitmap GetUncheckedDisabled()
        {
            // The rendered bitmap in ImageDisabled is a cache. It is reused until a setter or
            // loader disposes it, so a new source image only shows after that cache is cleared.
            if (ImageDisabled != null)
            {
                return (ImageDisabled);
            }

            // The per-control image wins over the shared static one. If neither is set, the
            // unchecked disabled state falls back to the plain unchecked face, not to a greyed
            // copy.
            if (m_ImageUncheckedDisabled != null)
            {
                RenderImageOnBitmap(out m_ImageDisabled, m_ImageUncheckedDisabled);
                return (ImageDisabled);
            }
            else if (s_ImageUncheckedDisabled != null)
            {
                RenderImageOnBitmap(out m_ImageDisabled, s_ImageUncheckedDisabled);
                return (ImageDisabled);
            }

            return (GetUnchecked());
        }

        //CheckedDisabled
        private Bitmap GetCheckedDisabled()
        {
            // This is the same cache-then-source order as the unchecked disabled face, with
            // ImageDisabledPressed as the cache. With no disabled image set, a checked disabled
            // box looks exactly like an enabled checked one.
            if (ImageDisabledPressed != null)
            {
                return (ImageDisabledPressed);
            }

            if (m_ImageCheckedDisabled != null)
            {
                RenderImageOnBitmap(out m_ImageDisabledPressed, m_ImageCheckedDisabled);
                return (ImageDisabledPressed);
            }
            else if (s_ImageCheckedDisabled != null)
            {
                RenderImageOnBitmap(out m_ImageDisabledPressed, s_ImageCheckedDisabled);
                return (ImageDisabledPressed);
            }

            // Falls back to GetChecked so the checked mark stays visible even when only the basic
            // images are set.
            return (GetChecked());
        }

        //CheckedFocus
        private Bitmap GetCheckedFocused()
        {
            // ImageFocusedPressed caches the rendered checked-and-focused face. It falls back to
            // the plain checked face when neither a per-control nor a static image is set.
            if (ImageFocusedPressed != null)
            {
                return (ImageFocusedPressed);
            }

            if (m_ImageCheckedFocused != null)
            {
                RenderImageOnBitmap(out m_ImageFocusedPressed, m_ImageCheckedFocused);
                return (ImageFocusedPressed);
            }
            else if (s_ImageCheckedFocused != null)
            {
                RenderImageOnBitmap(out m_ImageFocusedPressed, s_ImageCheckedFocused);
                return (ImageFocusedPressed);
            }
            return (GetChecked());
        }

        //Checked
        private Bitmap GetChecked()
        {
            // This is the end of every checked fallback chain, so it must always return something.
            // The order is: cache, per-control image, static image, built-in resource, and finally
            // a render from null.
            if (ImagePressed != null)
            {
                return (ImagePressed);
            }

            if (m_ImageChecked != null)
            {
                RenderImageOnBitmap(out m_ImagePressed, m_ImageChecked);
                return (ImagePressed);
            }
            else if (s_ImageChecked != null)
            {
                RenderImageOnBitmap(out m_ImagePressed, s_ImageChecked);
                return (ImagePressed);
            }

            // The built-in image is loaded lazily and only once per control. If the load leaves
            // the field null, it is tried again on the next draw.
            if (m_DefaultPngChecked == null)
            {
                LoadDefaultCheckedImage();
            }

            if (m_DefaultPngChecked != null)
            {
                RenderImageOnBitmap(out m_ImagePressed, m_DefaultPngChecked);
            }

            // This last step renders with a null source so that the checked face is never left
            // empty when even the built-in resource could not be loaded.
            if (ImagePressed == null)
            {
                RenderImageOnBitmap(out m_ImagePressed, null);
            }
            return (ImagePressed);
        }

        /// <summary>
        /// This is virtual so a subclass can supply its own built-in checked image.
        /// Assembly.GetCallingAssembly here is the assembly of the method that called this one,
        /// which is normally this library's own, where the named resource lives.
        /// </summary>
        protected virtual void LoadDefaultCheckedImage()
        {
            LoadPngImageResxFromAssembly(ref m_DefaultPngChecked, Assembly.GetCallingAssembly(), "EvreRex.TransparentControls.Resources.checked.png");
        }

        //UncheckedFocused
        private Bitmap GetUncheckedFocused()
        {
            // ImageFocused caches the rendered unchecked-and-focused face. It falls back to the
            // plain unchecked face.
            if (ImageFocused != null)
            {
                return (ImageFocused);
            }

            if (m_ImageUncheckedFocused != null)
            {
                RenderImageOnBitmap(out m_ImageFocused, m_ImageUncheckedFocused);
                return (ImageFocused);
            }
            else if (s_ImageUncheckedFocused != null)
            {
                RenderImageOnBitmap(out m_ImageFocused, s_ImageUncheckedFocused);
                return (ImageFocused);
            }
            return (GetUnchecked());
        }

        //Unchecked base
        private Bitmap GetUnchecked()
        {
            // This is the end of every unchecked fallback chain. It uses the same order as
            // GetChecked: cache, per-control image, static image, built-in resource, then a render
            // from null.
            if (Image != null)
            {
                return (Image);
            }

            if (m_ImageUnchecked != null)
            {
                RenderImageOnBitmap(out m_Image, m_ImageUnchecked);
                return (Image);
            }
            else if (s_ImageUnchecked != null)
            {
                RenderImageOnBitmap(out m_Image, s_ImageUnchecked);
                return (Image);
            }

            // The built-in unchecked image is loaded lazily. A failed load is retried on later
            // draws because the field stays null.
            if (m_DefaultPngUnchecked == null)
            {
                LoadDefaultUncheckedImage();
            }

            if (m_DefaultPngUnchecked != null)
            {
                RenderImageOnBitmap(out m_Image, m_DefaultPngUnchecked);
            }

            // Guarantees that a bitmap is returned even when no image of any kind could be loaded.
            if (Image == null)
            {
                RenderImageOnBitmap(out m_Image, null);
            }
            return (Image);
        }

        /// <summary>
        /// This is the unchecked counterpart of LoadDefaultCheckedImage, with the same override
        /// point and the same lookup of the calling assembly.
        /// </summary>
        protected virtual void LoadDefaultUncheckedImage()
        {
            LoadPngImageResxFromAssembly(ref m_DefaultPngUnchecked, Assembly.GetCallingAssembly(), "EvreRex.TransparentControls.Resources.unchecked.png");
        }
        #endregion

        /// <summary>
        /// Only the per-control source images are disposed here. The shared static images are left
        /// alive for other instances, and the rendered caches are left to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {                
                DisposeObjs();
            }
            base.Dispose(disposing);
        }

        private void DisposeObjs()
        {
            DisposeObject(ref m_ImageChecked);
            DisposeObject(ref m_ImageCheckedDisabled);
            DisposeObject(ref m_ImageCheckedFocused);
            DisposeObject(ref m_ImageUnchecked);
            DisposeObject(ref m_ImageUncheckedDisabled);
            DisposeObject(ref m_ImageUncheckedFocused);
        }
    }
}
