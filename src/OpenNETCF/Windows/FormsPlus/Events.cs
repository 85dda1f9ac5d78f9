/*
 * Declares a delegate type taking a sender and DrawItemEventArgs, returning nothing.
 */
using OpenNETCF.Windows.FormsPlus;

namespace OpenNETCF.Windows.FormsPlus
{
   #region event handlers
   
   public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);

   #endregion
}
