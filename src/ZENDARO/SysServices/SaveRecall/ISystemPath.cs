/*
 * Offers read-only path strings for system locations, from startup and temp folders to
 * serialization and help; nothing here lets callers change them.
 */
namespace ZENDARO.SysServices.SaveRecall
{
    public interface ISystemPath
    {
        string AutocalPath { get; }

        string DataFilesPath { get; }

        string DefaultData { get; }

        string DependenciesFolderPath { get; }

        string HelpSystemPath { get; }

        string SerializationPath { get; }

        string StartupPath { get; }

        string TempPath { get; }
    }
}
