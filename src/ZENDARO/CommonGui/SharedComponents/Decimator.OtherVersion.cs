/*
 * Describes decimating a buffer of a given size between a start and a stop index, and exposes
 * read-only cursor indexes and the decimated size.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    
    
    public class Decimator
    {
        
        public Decimator(int bufferSize, int startIndex, int stopIndex)
        {
        }
        
        public int GraphCursorStartIndex
        {
            get;
        }
        
        public int GraphCursorStopIndex
        {
            get;
        }
        
        public int DecimatedBuffersize
        {
            get;
        }
    }
}
