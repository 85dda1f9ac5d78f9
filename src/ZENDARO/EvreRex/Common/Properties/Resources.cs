/*
 * Returns each message the image loader uses as a fixed English literal, one read-only property
 * per message, built anew on every read with no culture lookup. Some entries are fragments of one
 * message, not whole sentences: a name is placed between them.
 */
namespace EvreRex.Common.Properties
{
   /// <summary>
   /// The messages PngImage raises when an image cannot be loaded or drawn (the library's
   /// resource table is not among the sources; the texts follow the names).
   /// </summary>
   internal static class Resources
   {
      internal static string PngImageFromFileOrUrlErr { get { return "The image file name or URL is not valid."; } }
      internal static string LoadImageFromFileInvalidPath { get { return "The image file path is not valid."; } }
      /// <summary>
      /// Ends with an opening quote and PngImageNotFoundErr2 begins with the closing one, so a file
      /// name between them reads: The image file 'x.png' was not found.
      /// </summary>
      internal static string PngImageNotFoundErr1 { get { return "The image file '"; } }
      internal static string PngImageNotFoundErr2 { get { return "' was not found."; } }
      internal static string PngImageCannotLoadErr { get { return "The image file cannot be loaded."; } }
      /// <summary>
      /// First of three fragments: the resource name goes after this one and the assembly name
      /// between the middle and end fragments.
      /// </summary>
      internal static string PngImageNotFoundByResxNameErr { get { return "The image resource '"; } }
      internal static string PngImageNotFoundByResxNameErrMid { get { return "' was not found in assembly '"; } }
      internal static string PngImageNotFoundByResxNameErrEnd { get { return "'."; } }
      internal static string PngImageCannotLoadResxNameErr { get { return "The image resource cannot be loaded."; } }
      /// <summary>
      /// The byte-array and memory-stream messages come in pairs: one for a load that failed, one
      /// for a load that is not supported.
      /// </summary>
      internal static string PngImageCannotLoadByteArrayErr { get { return "The image cannot be loaded from the byte array."; } }
      internal static string PngImageLoadByteArrayNotSupportedErr { get { return "Loading the image from the byte array is not supported."; } }
      internal static string PngImageCannotLoadMemoryStreamErr { get { return "The image cannot be loaded from the memory stream."; } }
      internal static string PngImageMemoryStreamNotSupportedErr { get { return "Loading the image from the memory stream is not supported."; } }
      /// <summary>
      /// Raised for a failed draw, not a failed load.
      /// </summary>
      internal static string PngImageDrawAttemptErr { get { return "The image cannot be drawn."; } }
   }
}
