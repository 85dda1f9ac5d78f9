using System.IO;
using Xunit;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The help files install from the firmware update stick (J12), as the GUI's start and the
    /// firmware update copy them.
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
    }
}
