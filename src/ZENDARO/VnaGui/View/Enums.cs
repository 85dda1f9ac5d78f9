namespace ZENDARO.VnaGui.View
{
  public class Enums
  {
    #region UsUtils
    /// <summary>
    /// Selects which menu is active.
    /// </summary>
    public enum ActiveMenu
    {
      LimitLine,
      Marker,
      Others
    }

    /// <summary>
    /// Entries match the order of Return_Loss, Cable_Loss and SWR by name only; the array index
    /// does not equal the MeasurementType value.
    /// </summary>
    public static string[] GraphTypeString = new[] {"ReturnLoss", "CableLoss", "SWR"};

    /// <summary>
    /// Values count up from 0, so DTF_Return_Loss is 1 and LogMag is 5.
    /// </summary>
    public enum MeasurementType
    {
      Return_Loss = 0,
      DTF_Return_Loss,
      Cable_Loss,
      SWR,
      DTF_SWR,
      LogMag
    }
    #endregion UsUtils

    #region Layout
    /// <summary>
    /// The enumeration of window layout.
    /// </summary>
    public enum WindowLayoutEnum
    {
      /// <summary> Minimum Value used for validation. </summary>
      Min,

      /// <summary> Layout of one row and one column. </summary>
      R1C1 = 0,

      /// <summary> Layout of one row and two columns. </summary>  
      R1C2,

      /// <summary> Layout of two rows and one column. </summary>                                      
      R2C1,

      /// <summary> Layout of one row and three columns. </summary>                                    
      R1C3,

      /// <summary> Layout of three rows and one column. </summary>                                      
      R3C1,

      /// <summary> Layout of two column. First and second row has three and two windows.. </summary>
      R2C2C1,

      /// <summary> Layout of two column. First and second row has two and three windows.</summary>                                  
      R2C1C2,

      /// <summary> Layout of two column. First and second column has two and three window.</summary>                                 
      C2R2R1,

      /// <summary> Layout of two column. First and second column has three and two windows.</summary>                                 
      C2R1R2,

      /// <summary> Layout of one row and four columns. </summary>                                      
      R1C4,

      /// <summary> Layout of four rows and one column. </summary>                                            
      R4C1,

      /// <summary> Layout of two rows and two columns.</summary>                                           
      R2C2,

      /// <summary> Layout of two rows and three columns. </summary>                                     
      R2C3,

      /// <summary> Layout of three rows and two columns. </summary>                                      
      R3C2,

      /// <summary> Layout of two rows and four columns. </summary>
      R2C4,

      /// <summary> Layout of four rows and two columns. </summary>
      R4C2,

      /// <summary> Layout of three rows and three columns. </summary>
      R3C3,

      /// <summary> Layout of five rows and two columns. </summary>                               
      R5C2,

      /// <summary> Layout of two rows and five columns. </summary>                                 
      R2C5,

      /// <summary> Layout of four rows and three columns. </summary>                              
      R4C3,

      /// <summary> Layout of three rows and four columns. </summary>                               
      R3C4,

      /// <summary> Layout of 4x4 window. </summary>
      R4C4,

      /// <summary> Validating enum max value. </summary>
      Max = R4C4,

      /// <summary>
      /// None follows Max = R4C4, so it takes the next value after R4C4 and lies outside the Min to
      /// Max range. Min and R1C1 are both 0, so validation by range accepts R1C1.
      /// </summary>
      None
    }
    #endregion Layout
  }
}
