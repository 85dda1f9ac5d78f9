/*
 * Generic contract that writes an object of type T to a file and reads it back, using FileName or
 * an explicit path.
 */
namespace Sonic.PublicInterfaces.System
{
    public interface ISerializer <T>
    {
        string FileName { get; set; }
        T FromStream(string pathName);
        T FromStream();
        bool IsFileExit();
        void ToStream(T stuff);
        void ToStream(T stuff, string pathName);
    }
}
