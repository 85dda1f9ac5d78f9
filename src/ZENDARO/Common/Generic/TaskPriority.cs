/*
 * Two priority levels with explicit values, High 0 and Normal 1.
 */
namespace ZENDARO.Common.Generic
{
    public enum TaskPriority
    {
        High = 0,
        Normal = 1
    }
}
