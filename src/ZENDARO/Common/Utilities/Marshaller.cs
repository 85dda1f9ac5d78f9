using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZENDARO.Common.Utilities
{
    /// <summary>
    /// This helper Class can marshall to and from Byte Arrays.
    /// </summary>
    public class Marshaller
    {
        /// <summary>
        /// Marshall a Byte Array into a Structure.
        /// </summary>
        /// <param name="structure">Struture</param>
        /// <param name="byteArray">Byte Array</param>
        /// <remarks>
        /// If this is for a Win Driver Object the Strucure is likely to have been provided by MS.
        /// </remarks>
        public static void ByteArrayToStructure(Byte[] byteArray, ref object structure)
        {
            // The size comes from the layout of structure's type, so it must be a boxed instance of
            // that struct, and byteArray must hold at least len bytes.
            int len = Marshal.SizeOf(structure);
            IntPtr ptr = Marshal.AllocHGlobal(len);
            Marshal.Copy(byteArray, 0, ptr, len);
            structure = Marshal.PtrToStructure(ptr, structure.GetType());
            Marshal.FreeHGlobal(ptr);
        }

        /// <summary>
        /// Marshall a Structure into a Byte Array.
        /// </summary>
        /// <param name="structure">Struture</param>
        /// <param byteArray="object">Byte Array</param>
        public static Byte[] StructureToByteArray(object structure)
        {
            int len = Marshal.SizeOf(structure);
            Byte[] byteArray = new Byte[len];
            IntPtr ptr = Marshal.AllocHGlobal(len);
            // With false, StructureToPtr does not free the old contents at ptr, since this memory was just
            // allocated and holds nothing.
            Marshal.StructureToPtr(structure, ptr, false);
            Marshal.Copy(ptr, byteArray, 0, len);
            Marshal.FreeHGlobal(ptr);
            return byteArray;
        }


        /// <summary>
        /// Marshall an unmanaged block of memory to a Byte Array.
        /// </summary>
        /// <param ptr="IntPtr">IntPtr pointing to unmanaged memory.</param>
        /// <param len="int">Length of unmanaged memory to marshall.</param>
        /// <returns>
        /// Byte Array
        /// </returns>
        public static Byte[] PtrToByteArray(System.IntPtr ptr, int len)
        {
            Byte[] byteArray = new Byte[len];
            Marshal.Copy(ptr, byteArray, 0, len);
            return byteArray;
        }


        /// <summary>
        /// The caller owns the returned memory and must free it with Marshal.FreeHGlobal.
        /// </summary>
        public static IntPtr ByteArrayToIntPtr(byte[] byteArray, int len)
        {
            IntPtr unmanagedPointer = Marshal.AllocHGlobal(len);
            Marshal.Copy(byteArray, 0, unmanagedPointer, len);
            return unmanagedPointer;

        }
    }
}
