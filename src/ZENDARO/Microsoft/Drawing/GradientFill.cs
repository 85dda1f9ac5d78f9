/*
 * A sealed class whose only member is a public parameterless constructor.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Diagnostics.CodeAnalysis;

namespace Microsoft.Drawing
{
    public sealed class GradientFill
    {
        public GradientFill()
        {
        }
    }
}
