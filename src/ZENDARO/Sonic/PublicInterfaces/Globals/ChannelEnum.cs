/*
 * Identifies sixteen channels, Ch1 to Ch16 with values 0 to 15, plus a System entry with value 16.
 */
namespace Sonic.PublicInterfaces.Globals
{
    public enum ChannelEnum
    {
        Ch1,
        Ch2,
        Ch3,
        Ch4,
        Ch5,
        Ch6,
        Ch7,
        Ch8,
        Ch9,
        Ch10,
        Ch11,
        Ch12,
        Ch13,
        Ch14,
        Ch15,
        Ch16,
        System
    }
}
