using System.Drawing;
using EvreRex.Common.TextRenderer;

namespace EvreRex.iMenu
{
    public partial class iMenu
    {
        /// <summary>
        /// Default value for TextAlignment property of iMenu instance.
        /// </summary>
        private EvreRex.Common.Layout.Alignment mTextAlignmentDefault = EvreRex.Common.Layout.Alignment.MiddleCenter;

        /// <summary>
        /// Determines whether to serialize <code>TextAlignment</code> property. It occurs in runtime.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeTextAlignment()
        {
            // Alignment has no DefaultValue attribute, so the designer relies on this comparison
            // with the default field.
            return this.TextAlignment != mTextAlignmentDefault;
        }

        /// <summary>
        /// Determines whether to serialize <code>BulletColorSelected</code> property.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeBulletColorSelected()
        {
            return this.BulletColorSelected != Color.White;
        }

        /// <summary>
        /// Determines whether to serialize <code>BulletColorUnselected</code> property.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeBulletColorUnselected()
        {
            return this.BulletColorUnselected != Color.Black;
        }


        /// <summary>
        /// Determines whether to serialize <code>BulletColorBorder</code> property.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeBulletColorBorder()
        {
            return this.BulletColorBorder != Color.White;
        }

        /// <summary>
        /// Determines whether to serialize <code>Dimension</code> property.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeDimension()
        {
            // Both sizes are compared so that 4 x 4, the constructor default, is not written to
            // designer code.
            return !(this.Dimension.Width == 4 && this.Dimension.Height == 4);
        }

        /// <summary>
        /// Determines whether to serialize <code>ScrollingMode</code> property.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeScrollingMode()
        {
            return this.ScrollingMode != ScrollModes.LeftAndRight;
        }

        /// <summary>
        /// Determines whether to serialize <code>BackgroundImage</code> property.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeBackgroundImage()
        {
            // Any assigned image is serialized, as null is the only default.
            return this.lBackgroundImage != null;
        }

        /// <summary>
        /// Determines whether to serialize <code>AnimationOnClick</code> property.
        /// </summary>
        /// <returns>True when new value is different from the default one.</returns>
        protected virtual bool ShouldSerializeAnimationOnClick()
        {
            return this.AnimationOnClick != AnimationTypesOnClick.ZoomOut;
        }

        /// <summary>
        /// Determines whether to serialize text offsets.
        /// </summary>
        /// <returns>True when text offsets differ from default ones.</returns>
        protected virtual bool ShouldSerializeTextMargins()
        {
            return (this.TextMargins.Top != 0
                || this.TextMargins.Bottom != 0
                || this.TextMargins.Left != 0
                || this.TextMargins.Right != 0);
        }

        /// <summary>
        /// Determines whether to serialize PageMargins property.
        /// </summary>
        /// <returns>True if current configuration is not the default one.</returns>
        protected virtual bool ShouldSerializePageMargins()
        {
            // The defaults are 15 at top and bottom, which keeps items clear of the bullet row,
            // and 0 at the sides.
            return (this.PageMargins.Bottom != 15
                || this.PageMargins.Top != 15
                || this.PageMargins.Left != 0
                || this.PageMargins.Right != 0);
        }

        /// <summary>
        /// Determines whether to serialize ThresholdForItemClick property.
        /// </summary>
        /// <returns>True if iMenu's property ThresholdForItemClick is not set to default value.</returns>
        protected virtual bool ShouldSerializeThresholdForItemClick()
        {
            return this.ThresholdForItemClick != 50;
        }

        /// <summary>
        /// Resets property BulletColorSelected to default value.
        /// </summary>
        protected virtual void ResetBulletColorSelected()
        {
            this.BulletColorSelected = Color.White;
        }

        /// <summary>
        /// Resets property BulletColorUnselected to default value.
        /// </summary>
        protected virtual void ResetBulletColorUnselected()
        {
            this.BulletColorUnselected = Color.Black;
        }

        /// <summary>
        /// Resets property BulletColorBorder to default value.
        /// </summary>
        protected virtual void ResetBulletColorBorder()
        {
            this.BulletColorBorder = Color.White;
        }

        /// <summary>
        /// Resets property Dimension to default value.
        /// </summary>
        protected virtual void ResetDimension()
        {
            this.Dimension = new Size(4, 4);
        }

        /// <summary>
        /// Resets property ScrollingMode to default value.
        /// </summary>
        protected virtual void ResetScrollingMode()
        {
            this.ScrollingMode = ScrollModes.LeftAndRight;
        }

        /// <summary>
        /// Resets property BackgroundImage to default value.
        /// </summary>
        protected virtual void ResetBackgroundImage()
        {
            this.BackgroundImage = null;
        }

        /// <summary>
        /// Resets property AnimationOnClick to default value.
        /// </summary>
        protected virtual void ResetAnimationOnClick()
        {
            this.AnimationOnClick = AnimationTypesOnClick.ZoomOut;
        }

      
        protected virtual void ResetTextMargins()
        {
            // The existing Margins instance is changed in place, which keeps its change
            // subscription; each assignment raises its own change notification.
            this.TextMargins.Bottom = 0;
            this.TextMargins.Top = 0;
            this.TextMargins.Left = 0;
            this.TextMargins.Right = 0;
        }

        /// <summary>
        /// Resets PageMargins property to default value. Left and right 0, top and bottom 15.
        /// </summary>
        protected virtual void ResetPageMargins()
        {
            // The existing instance is changed in place; each field raises a redraw.
            this.PageMargins.Bottom = 15;
            this.PageMargins.Top = 15;
            this.PageMargins.Left = 0;
            this.PageMargins.Right = 0;
        }

        protected virtual void ResetTextAlignment()
        {
            this.TextAlignment = mTextAlignmentDefault;
        }

        /// <summary>
        /// Resets ThresholdForItemClick property to default value. 
        /// </summary>
        protected virtual void ResetThresholdForItemClick()
        {
            this.ThresholdForItemClick = 50;
        }
    }
}
