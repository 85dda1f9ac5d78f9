/*
 * Stores a line segment as two public, mutable endpoints p1 and p2.
 */
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;


namespace ZENDARO.CommonGui.SharedComponents
{
  public class Line 
  {
    public PointF p1;
    public PointF p2;

    public Line(PointF _p1,PointF _p2) 
    {
      this.p1 = _p1;
      this.p2 = _p2;		
    } 
    public Line() 
    {		
    }	

  }

}
