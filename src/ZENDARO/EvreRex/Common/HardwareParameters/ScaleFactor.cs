/*
 * Keeps a process-wide scale factor, starting at 1 by 1, that DetectResolutionSize recomputes from
 * a form's auto-scale dimensions relative to 96.
 */
using System;
using System.Drawing;

namespace EvreRex.Common.HardwareParameters
{
    public class ScaleFactor
    {
        public static SizeF ScaleDimensions;

        static ScaleFactor()
        {
            ScaleDimensions = new SizeF(1, 1);
        }

        public ScaleFactor() { }

        /// <summary>
        /// Dimensions of 192 by 192 give a factor of 2 by 2, which replaces ScaleDimensions for
        /// every reader.
        /// </summary>
        public static void DetectResolutionSize(SizeF aCurrentAutoScaleDimensions)
        {
            if (System.Environment.OSVersion.Platform != PlatformID.WinCE)
            {
                ScaleDimensions = new SizeF(1, 1);
            }

            // calculate the scale factors based on the default screen resolution.
            ScaleDimensions = new SizeF(aCurrentAutoScaleDimensions.Width / 96.0f,
                                        aCurrentAutoScaleDimensions.Height / 96.0f);
        }
    }
}
