using System.IO;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The help files install from the firmware update stick, as the GUI's start and the
    /// firmware update copy them, and the master reset of the core as the program runs it.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class ResetAndUpdateTests
    {
        public ResetAndUpdateTests(ProgramGui gui)
        {
        }

        [Fact]
        public void HelpFilesOnTheUpdateStickAreInstalledInTheirFolders()
        {
            var html = @"\USB" + Constants.UsbUpdateDir + @"\sys\S331L\HTML\";
            foreach (var page in new[] { "UserGuide", "FAQ" })
            {
                Directory.CreateDirectory(html + page);
                File.WriteAllText(html + page + @"\index.html", page);
            }
            try
            {
                // The USB drive as the external storage names it.
                Assert.True(FileManager.CopyHTMLContent("/USB", @"\sys\S331L\HTML", Constants.HelpFaqDirectory));
                Assert.Equal("UserGuide", File.ReadAllText(Constants.HelpFaqDirectory + @"\UserGuide\index.html"));
                Assert.Equal("FAQ", File.ReadAllText(Constants.HelpFaqDirectory + @"\FAQ\index.html"));
            }
            finally
            {
                Directory.Delete(@"\USB\Rendalor", true);
                if (Directory.Exists(Constants.HelpFaqDirectory)) Directory.Delete(Constants.HelpFaqDirectory, true);
            }
        }

        [Fact]
        public void AMasterResetErasesTheUserPartition()
        {
            var kept = Path.Combine(Path.GetTempPath(), "User-before-master-reset");
            CopyTree("/User", kept);
            try
            {
                Directory.CreateDirectory(@"\User\Internal\Data");
                File.WriteAllText(@"\User\Internal\Data\trace.txt", "measured");

                // The master reset asked for at power-up; the menu's runs the same and restarts.
                SystemFactory.GetInstance().PowerUpMasterReset();
                Assert.Empty(Directory.GetFileSystemEntries("/User"));
            }
            finally
            {
                CopyTree(kept, "/User");
                Directory.Delete(kept, true);
            }
        }

        private static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var folder in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(to + folder.Substring(from.Length));
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, to + file.Substring(from.Length), true);
        }
    }
}
