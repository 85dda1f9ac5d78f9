using System.Windows.Forms;

namespace OpenNETCF.Windows.Forms
{
   /// <summary>
   /// The mode of owner draw buttons
   /// </summary>
   public enum DrawMode
   {
      /// <summary>
      /// The button is drawn using normal Windows CE button drawing
      /// </summary>
      Normal,
      /// <summary>
      /// The button is owner drawn
      /// </summary>
      OwnerDrawFixed
   }

   /// <summary>
   /// The state of a drawn item
   /// </summary>
   public enum DrawItemState
   {
      /// <summary>
      /// The values are single bits, so states can combine, for example Selected | Focus = 17.
      /// </summary>
      None = 0,
      Selected = 1,
      Disabled = 4,
      Focus = 16,
   }
}
