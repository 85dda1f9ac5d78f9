using System;
using System.ComponentModel;
using System.Drawing;

namespace EvreRex.Common.Layout
{
   /// <summary>
   /// Indents certain window or paragraph by Left, Right, Top, Bottom pixels
   /// </summary>
   [TypeConverter("EvreRex.Common.Layout.MarginsConverter, EvreRex.Common.Designer.NET35, Version=3.5.0.1, Culture=neutral, PublicKeyToken=d07520d8a3e7b282")]
   public class Margins : INotifyPropertyChanged, ICloneable
   {
      /// <summary>
      /// The unscaled values live in the lower-case fields and the constructor arguments in the
      /// original* fields. The public getters apply the shared ScaleFactor on every read.
      /// </summary>
      int top;
      int bottom;
      int right;
      int left;
      int originalTop;
      int originalLeft;
      int originalBottom;
      int originalRight;

      public Margins()
         : this(0, 0, 0, 0)
      {
      }

      public Margins(int aLeft, int aTop, int aRight, int aBottom)
      {
         Init(aLeft, aTop, aRight, aBottom);
      }

      /// <summary>
      /// Copy constructor
      /// </summary>
      /// <param name="aMargins"></param>
      public Margins(Margins aMargins)
         : this(aMargins.originalLeft, aMargins.originalTop, aMargins.originalRight, aMargins.originalBottom)
      {
         this.Left = aMargins.left;
         this.Top = aMargins.top;
         this.Right = aMargins.right;
         this.Bottom = aMargins.bottom;
      }

      /// <summary>
      /// Shared by every Margins instance, so changing it changes what all existing instances
      /// report. Setting it raises no PropertyChanged.
      /// </summary>
      static SizeF scaleFactor = new SizeF(1, 1);

      /// <summary>
      /// Scale factor applied to all margin values when they are read
      /// </summary>
      public static SizeF ScaleFactor
      {
         get
         {
            return Margins.scaleFactor;
         }
         set
         {
            Margins.scaleFactor = value;
         }
      }

      /// <summary>
      /// Internal method, initializes all margins at once
      /// </summary>
      /// <param name="aLeft"></param>
      /// <param name="aTop"></param>
      /// <param name="aRight"></param>
      /// <param name="aBottom"></param>
      private void Init(int aLeft, int aTop, int aRight, int aBottom)
      {
         // The original* values are kept exactly as given, negatives included. They are the
         // defaults used by the Reset* and ShouldSerialize* methods.
         originalBottom = aBottom;
         originalLeft = aLeft;
         originalRight = aRight;
         originalTop = aTop;

         // These calls go through the setters, so a zero or negative argument leaves the field at
         // 0. No handler can be attached yet, so the change events raised here reach nobody.
         this.Left = aLeft;
         this.Top = aTop;
         this.Right = aRight;
         this.Bottom = aBottom;
      }

      #region Public props

      /// <summary>
      /// Determines left margin.
      /// Use ResetLeft() Method to reset this property to the value
      /// it was constructed with.
      /// </summary>
      [Browsable(true),
      Category("Appearance"),
      Description("Specifies left margin.")]
      public int Left
      {
         get
         {
            // The stored value is scaled and truncated toward zero. For example, left 10 with
            // ScaleFactor.Width 1.25 reads as 12.
            return (int)(left * scaleFactor.Width);
         }
         set
         {
            // The comparison is against the unscaled field, and the value is stored unscaled.
            if (value != left)
            {
               // Non-positive values clamp to 0. When the field is already 0 that would be no
               // change, so no event is raised.
               if (left == 0 && value <= 0)
                  return;
               if (value > 0)
                  left = value;
               else
                  left = 0;
               OnPropertyChanged(new PropertyChangedEventArgs("Left"));
            }
         }
      }

      /// <summary>
      /// Determines whether the Left property should be persisted
      /// </summary>
      /// <returns>true if Left property should be persisted.</returns>
      protected virtual bool ShouldSerializeLeft()
      {
         // Persisted only when it differs from the value passed at construction.
         return Left != originalLeft;
      }

      /// <summary>
      /// Resets Left property to its default value
      /// </summary>
      protected virtual void ResetLeft()
      {
         Left = originalLeft;
      }


      /// <summary>
      /// Determines right margin.
      /// Use ResetRight() Method to reset this property to the value
      /// it was constructed with.
      /// </summary>
      [Description("Specifies right margin."),
      Category("Appearance"),
      Browsable(true)]
      public int Right
      {
         get
         {
            // Right scales by the width factor, like Left.
            return (int)(right * scaleFactor.Width);
         }
         set
         {
            if (value != right)
            {
               if (right == 0 && value <= 0)
                  return;
               if (value > 0)
                  right = value;
               else
                  right = 0;
               OnPropertyChanged(new PropertyChangedEventArgs("Right"));
            }
         }
      }

      /// <summary>
      /// Determines whether the Right property should be persisted
      /// </summary>
      /// <returns>true if Right property should be persisted.</returns>
      protected virtual bool ShouldSerializeRight()
      {
         return Right != originalRight;
      }

      /// <summary>
      /// Resets Right property to its default value
      /// </summary>
      protected virtual void ResetRight()
      {
         Right = originalRight;
      }


      /// <summary>
      /// Determines top margin.
      /// Use ResetTop() Method to reset this property to the value
      /// it was constructed with.
      /// </summary>
      [Category("Appearance"),
      Description("Specifies the top margin."),
      Browsable(true)]
      public int Top
      {
         get
         {
            // Top and Bottom scale by ScaleFactor.Height, not Width.
            return (int)(top * scaleFactor.Height);
         }
         set
         {
            if (value != top)
            {
               if (top == 0 && value <= 0)
                  return;
               if (value > 0)
                  top = value;
               else
                  top = 0;
               OnPropertyChanged(new PropertyChangedEventArgs("Top"));
            }
         }
      }

      /// <summary>
      /// Determines whether the Top property should be persisted
      /// </summary>
      /// <returns>true if Top property should be persisted.</returns>
      protected virtual bool ShouldSerializeTop()
      {
         return Top != originalTop;
      }

      /// <summary>
      /// Resets Top property to its default value
      /// </summary>
      protected virtual void ResetTop()
      {
         Top = originalTop;
      }


      /// <summary>
      /// Determines bottom margin.
      /// Use ResetBottom() Method to reset this property to the value
      /// it was constructed with.
      /// </summary>
      [Browsable(true),
      Description("Specifies bottom margin."),
      Category("Appearance")]
      public int Bottom
      {
         get
         {
            return (int)(bottom * scaleFactor.Height);
         }
         set
         {
            if (value != bottom)
            {
               if (bottom == 0 && value <= 0)
                  return;
               if (value > 0)
                  bottom = value;
               else
                  bottom = 0;
               OnPropertyChanged(new PropertyChangedEventArgs("Bottom"));
            }
         }
      }

      /// <summary>
      /// Determines whether the Bottom property should be persisted
      /// </summary>
      /// <returns>true if Bottom property should be persisted.</returns>
      protected virtual bool ShouldSerializeBottom()
      {
         return Bottom != originalBottom;
      }

      /// <summary>
      /// Resets Bottom property to its default value
      /// </summary>
      protected virtual void ResetBottom()
      {
         Bottom = originalBottom;
      }

      #endregion

      public override string ToString()
      {
         // The order is Bottom:Left:Right:Top, using scaled values. At scale 1, new Margins(1, 2,
         // 3, 4) gives "4:1:3:2".
         return Bottom + ":" + Left + ":" + Right + ":" + Top;
      }

      public override bool Equals(object obj)
      {
         if (obj is Margins)
         {
            Margins cmp = obj as Margins;
            // Compares scaled values, so different raw values can compare equal after truncation.
            // For example, raw 1 and raw 0 at a factor of 0.5 both read 0.
            return cmp.Bottom == this.Bottom && cmp.Top == this.Top && cmp.Left == this.Left && cmp.Right == this.Right;
         }
         // Objects that are not Margins, including null, never equal this one.
         return base.Equals(obj);
      }

      #region INotifyPropertyChanged Members

      [Browsable(false)]
      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
      {
         if (PropertyChanged != null)
            PropertyChanged(this, e);
      }

      #endregion
      #region ICloneable Members

      public virtual object Clone()
      {
         // The clone gets the same construction defaults first and then the raw fields. Copying
         // the raw fields rather than the getters keeps the scale from being applied twice.
         Margins clone = new Margins(this.originalLeft, this.originalTop, this.originalRight, this.originalBottom);
         clone.Left = this.left;
         clone.Right = this.right;
         clone.Top = this.top;
         clone.Bottom = this.bottom;
         return clone;
      }

      #endregion
   }
}
