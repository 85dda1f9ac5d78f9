/*
 * Holds up to four gradient colors with change notification and designer defaults, and classifies
 * them for the drawing helpers. Color1 and Color4 are the ends of the gradient. The two middle
 * colors stand in for each other when one is empty, so a single middle color acts as both.
 * IsSimpleGradient, IsSolidGradient, IsTransparentGradient and IsValid are derived from these
 * getters and decide which brush the fill helpers build. ParentInkColor, filled by
 * SetDefaultValues, holds the defaults that the ShouldSerialize and Reset methods compare against
 * and restore.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;

namespace EvreRex.Common.Drawing
{
    /// <summary>
    /// Customized System.Drawing.Color implementation
    /// </summary>
    [Editor("EvreRex.Common.Designer.InkColorEditor, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282",
        "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class InkColor : INotifyPropertyChanged
    {
        private Color _Color1;
        private Color _Color2;
        private Color _Color3;
        private Color _Color4;
        /// <summary>
        /// Holds the default colors. It is null until SetDefaultValues runs, and while it is null
        /// Color.Empty serves as the default.
        /// </summary>
        internal InkColor ParentInkColor;

        #region Events
        private PropertyChangedEventHandler propertyChangedHandler;
        [Browsable(false)]
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks the instance for each subscribe and unsubscribe.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                propertyChangedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                propertyChangedHandler -= value;
            }
        }
        /// <summary>
        /// fires the propertychane event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, e);
        }
        #endregion

        #region "properties"
        [Description("First color of the gradient.")]
        [Category("colors")]
        public System.Drawing.Color Color1
        {
            get
            {
                return _Color1;
            }
            set
            {
                // PropertyChanged is raised only when the value actually changes; assigning the
                // same color raises nothing. The other three setters work the same way.
                if (_Color1 != value)
                {
                    _Color1 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Color1"));
                }
            }
        }
        protected virtual bool ShouldSerializeColor1()
        {
            Color aColor = this.Color1;
            // The designer writes Color1 only when it differs from the parent's Color1, or from
            // Color.Empty when there is no parent. Reset restores that same value.
            return !aColor.Equals(ParentInkColor != null ? ParentInkColor.Color1 : Color.Empty);
        }
        protected virtual void ResetColor1()
        {
            this.Color1 = ParentInkColor != null ? ParentInkColor.Color1 : Color.Empty;
        }

        [Description("Second color of the gradient.")]
        [Category("colors")]
        public System.Drawing.Color Color2
        {
            get
            {
                // Falls back to the third color. With _Color2 empty and _Color3 red, Color2
                // returns red. It returns Empty only when both middle fields are empty.
                if (_Color2 != System.Drawing.Color.Empty)
                    return _Color2;

                if (_Color3 != System.Drawing.Color.Empty)
                    return _Color3;

                return System.Drawing.Color.Empty;
            }
            set
            {
                if (_Color2 != value)
                {
                    _Color2 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Color2"));
                }
            }
        }
        protected virtual bool ShouldSerializeColor2()
        {
            Color aColor = this.Color2;
            // The comparison uses the fallback value. If only the third color is set and it
            // differs from the parent's Color2, Color2 is also reported as needing serialization.
            return !aColor.Equals(ParentInkColor != null ? ParentInkColor.Color2 : Color.Empty);
        }
        protected virtual void ResetColor2()
        {
            this.Color2 = ParentInkColor != null ? ParentInkColor.Color2 : Color.Empty;
        }

        [Description("Third color of the gradient.")]
        [Category("colors")]
        public System.Drawing.Color Color3
        {
            get
            {
                // Mirror of Color2: this getter falls back to the second color.
                if (_Color3 != System.Drawing.Color.Empty)
                    return _Color3;

                if (_Color2 != System.Drawing.Color.Empty)
                    return _Color2;

                return System.Drawing.Color.Empty;
            }
            set
            {
                if (_Color3 != value)
                {
                    _Color3 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Color3"));
                }
            }
        }
        protected virtual bool ShouldSerializeColor3()
        {
            Color aColor = this.Color3;
            return !aColor.Equals(ParentInkColor != null ? ParentInkColor.Color3 : Color.Empty);
        }
        protected virtual void ResetColor3()
        {
            this.Color3 = ParentInkColor != null ? ParentInkColor.Color3 : Color.Empty;
        }

        [Description("Fourth color of the gradient.")]
        [Category("colors")]
        public System.Drawing.Color Color4
        {
            get
            {
                return _Color4;
            }
            set
            {
                if (_Color4 != value)
                {
                    _Color4 = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Color4"));
                }
            }
        }
        protected virtual bool ShouldSerializeColor4()
        {
            Color aColor = this.Color4;
            return !aColor.Equals(ParentInkColor != null ? ParentInkColor.Color4 : Color.Empty);
        }
        protected virtual void ResetColor4()
        {
            this.Color4 = ParentInkColor != null ? ParentInkColor.Color4 : Color.Empty;
        }
        #endregion "properties"
		#region constructor

        public InkColor()
        {
        }

        public InkColor(Color aColor1, Color aColor2, Color aColor3, Color aColor4)
        {
            this.Color1 = aColor1;
            this.Color2 = aColor2;
            this.Color3 = aColor3;
            this.Color4 = aColor4;
        }
        #endregion "constructor"

        #region set defaults method
        public void SetDefaultValues(Color aColor1, Color aColor2, Color aColor3, Color aColor4)
        {
            // The parent is created on the first call and reused by later calls.
            if (ParentInkColor == null)
                ParentInkColor = new InkColor();
            ParentInkColor.Color1 = aColor1;
            // Each color is written to both the parent and this instance. Right afterwards no
            // ShouldSerialize method returns true, so only later edits are persisted.
            this.Color1 = aColor1;
            ParentInkColor.Color2 = aColor2;
            this.Color2 = aColor2;
            ParentInkColor.Color3 = aColor3;
            this.Color3 = aColor3;
            ParentInkColor.Color4 = aColor4;
            this.Color4 = aColor4;
        }
        #endregion

        public override string ToString()
        {
            // Reads the raw fields and reports "Simple" when either middle field is empty. This is
            // a looser test than IsSimpleGradient, which needs both to be empty.
            if (_Color2.Equals(System.Drawing.Color.Empty) || _Color3.Equals(System.Drawing.Color.Empty))
                return String.Format("Simple InkColor");

            return String.Format("Advanced InkColor");
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsSimpleGradient
        {
            get
            {
                // Through the fallback getters, both values are empty only when both middle fields
                // are empty.
                return IsClear(this.Color2) && IsClear(this.Color3);
            }
        }
        protected virtual bool ShouldSerializeIsSimpleGradient()
        {
            return false;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsSolidGradient
        {
            get
            {
                // ToArgb ignores color names, so a named color and an ARGB color with the same
                // channels count as equal. Solid means a simple gradient with matching ends, or
                // all four colors equal.
                if ((IsSimpleGradient && Color1.ToArgb() == Color4.ToArgb()) ||
                    (Color1.ToArgb() == Color2.ToArgb() && Color2.ToArgb() == Color3.ToArgb() && Color3.ToArgb() == Color4.ToArgb()))
                    return true;

                return false;
            }
        }
        protected virtual bool ShouldSerializeIsSolidGradient()
        {
            return false;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTransparentGradient
        {
            get
            {
                // An invalid ink counts as transparent, so the fill helpers skip it. Equals
                // matches only Color.Transparent itself, not other colors with zero alpha.
                if(!IsValid || 
                    ((IsSimpleGradient && Color1.Equals(Color.Transparent) && Color4.Equals(Color.Transparent)) ||
                    (Color1.Equals(Color.Transparent) && Color2.Equals(Color.Transparent) && Color3.Equals(Color.Transparent) && Color4.Equals(Color.Transparent))))
                    return true;

                return false;
            }
        }
        protected virtual bool ShouldSerializeIsTransparentGradient()
        {
            return false;
        }
        private bool IsClear(Color aColor)
        {
            return aColor.Equals(Color.Empty);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsValid
        {
            get
            {
                // Both end colors must be set; the middle colors are optional.
                if (Color1 == System.Drawing.Color.Empty || Color4 == System.Drawing.Color.Empty)
                    return false;

                return true;
            }
        }
        protected virtual bool ShouldSerializeIsValid()
        {
            return false;
        }
    }

    /// <summary>
    /// Pairs an integer position with a color; GradientTemplate stores these.
    /// </summary>
    public class InkPosition
    {
        public InkPosition(int aPosition, Color anInkColor)
        {
            Position = aPosition;
            InkColor = anInkColor;
        }

        public int Position;
        public Color InkColor;
    }
}
