using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;

namespace EvreRex.iMenu
{
    public partial class iMenu
    {
        /// <summary>
        /// Helper method to communicate whether control has valid pages to use.
        /// </summary>
        /// <returns>True when Pages&lt;tt>!=&lt;/tt>null&lt;tt> &amp;&amp;&lt;/tt>Pages.Count&lt;tt> &gt;=&lt;/tt>1</returns>
        private Boolean HasValidPages()
        {
            // A null or empty collection counts the same; callers use this before any indexing.
            if (Pages == null || Pages.Count < 1)
                return false;

            return true;
        }

        
        /// <summary>
        /// Returns minimal accepted value for Pages collection.
        /// </summary>
        /// <returns>ZERO when HasValidPages</returns>
        private Int32 MinimumValidPageIndex()
        {
            if (HasValidPages())
            {
                return (Int32)0;
            }
            else
            {
                return (Int32)(-1);
            }
        }

        /// <summary>
        /// Returns maximal accepted value for Pages collection.
        /// </summary>
        /// <returns>Pages.Count-1 when HasValidPages,-1 when !HasValidPages()</returns>
        private Int32 MaximumValidPageIndex()
        {
            if (HasValidPages())
            {
                return this.Pages.Count - 1;
            }
            else
            {
                return (Int32)(-1);
            }
        }

        /// <summary>
        /// Gets the vertical scale factor of the current DPI relative to 96 DPI.
        /// </summary>
        /// <returns>Vertical scale factor.</returns>
        private Single GetScaleFactor()
        {
            // Only the vertical DPI is used for bullets and spacing. Example: 120 DPI gives 1.25.
            return this.CurrentAutoScaleDimensions.Height / 96f;
        }

        /// <summary>
        /// Gets the scale factors of the current DPI relative to 96 DPI.
        /// </summary>
        /// <returns>Horizontal and vertical scale factors.</returns>
        private SizeF GetAutoScaleDimensions()
        {
            SizeF dimensions = this.CurrentAutoScaleDimensions;
            // Each axis is scaled separately, so uneven horizontal and vertical DPI stay distinct.
            return new SizeF((float)(dimensions.Width / 96f), this.CurrentAutoScaleDimensions.Height / 96f);
        }
    }
}
