/*
 * Two directions, where Up and Low are aliases of Clockwise and AntiClockwise.
 */
namespace ZENDARO.Core.View
{
        public enum Direction { Clockwise, AntiClockwise, Up = Clockwise, Low = AntiClockwise };
}
