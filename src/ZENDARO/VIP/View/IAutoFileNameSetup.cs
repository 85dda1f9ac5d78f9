/*
 * Holds the folder, prefix, starting number and date flag for automatic file naming.
 */
namespace ZENDARO.VIP.View
{
    public interface IAutoFileNameSetup
    {
        string DirectoryPath { get; set; }
        string FileNamePrefix { get; set; }
        int StartNumber { get; set; }
        bool IncludeDate { get; set; }
    }
}
