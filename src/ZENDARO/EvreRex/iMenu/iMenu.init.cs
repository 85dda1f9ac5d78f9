/*
 * Gives the control's properties their defaults through their Reset methods; the constructor runs
 * it once, before it subscribes to page, margin, scroll and timer events.
 */
using EvreRex.Common.Layout;

namespace EvreRex.iMenu
{
    public partial class iMenu
    {
        /// <summary>
        /// A method for initilize Class data members.
        /// </summary>
        private void SetPropertiesDefaults()
        {
            // Sets both the scroll animation interval and the zoom timer interval to 36.
            ResetAnimationFrameInterval();
            ResetAnimationStepCount();
            ResetAnimationOnClick();
            ResetActivePageIndex();
            ResetBulletColorSelected();
            ResetBulletColorUnselected();
            ResetBulletColorBorder();
            ResetDimension();
            ResetScrollingMode();
            Margins.ScaleFactor = GetAutoScaleDimensions();
            ResetTextMargins();
            ResetTextAlignment();
            ResetPageMargins();
        }
    }
}
