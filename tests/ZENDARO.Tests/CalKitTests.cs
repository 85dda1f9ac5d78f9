using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.VnaApp.VnaEnum;
using ConnectorId = ZENDARO.VnaApp.CalKits.CalKitConst.ConnectorId;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The cal kits (005) as CalKitBuilder reads them from CalKitSOLX.xml and CalKitSSL.xml beside
    /// the program (data/, copied to bin/) and registers them for the calibration.
    /// </summary>
    public class CalKitTests
    {
        private static readonly ICalKitAccess Kits = CalKitBuilder.Instance().GetAccess();

        [Fact]
        public void TheKitFilesShipBesideTheProgramInTheirPlainForm()
        {
            var folder = ZENDARO.Common.Utilities.Constants.ExecutableDirectory.TrimEnd('\\');
            var solx = XDocument.Load(Path.Combine(folder, "CalKitSOLX.xml")).Element("CalKits").Elements("CalKit").ToList();
            var ssl = XDocument.Load(Path.Combine(folder, "CalKitSSL.xml")).Element("CalKits").Elements("CalKit").ToList();

            // Every kit the calibration can pick is there: 26 coaxial open/short/load kits (the
            // eight T kits with a thru), 10 user coaxial and 10 user waveguide SOLx slots; the
            // 10 waveguide short/short/load kits and 20 user SSLx slots.
            Assert.Equal(46, solx.Count);
            Assert.Equal(8, solx.Count(k => k.Element("Thru") != null && (string)k.Attribute("name") != "SOLx-Coax"));
            Assert.Equal(30, ssl.Count);
            Assert.All(solx.Concat(ssl), k => Assert.Equal(k.Attribute("id").Value.ToCalKitUserId(), ZENDARO.VnaApp.CalKits.Helper.LookupId(k.Attribute("name").Value, k.Attribute("id").Value)));
        }

        [Fact]
        public void ACoaxialKitHasItsOpenShortAndLoadAndATKitItsThru()
        {
            var kit = Kits.ResolveKit<ICalKit>(CalMethod.SOLT, LineType.Coaxial, ConnectorId.NConn_M);
            Assert.Equal(ConnectorId.NConn_M, kit.Id);
            Assert.Equal(ConnectorSex.Male, kit.Sex);
            Assert.Equal("OSLN50", kit.Label);
            // The plain kits are ideal standards: no offset, no fringing capacitance or inductance.
            Assert.Equal(0.0, kit.Open.Length);
            Assert.Equal(0.0, kit.Open.Capacitance0);
            Assert.Equal(0.0, kit.Short.Inductance0);
            Assert.NotNull(kit.Load);

            var tKit = Kits.ResolveKit<ICalKit>(CalMethod.SOLT, LineType.Coaxial, ConnectorId.KConn_F_T40);
            Assert.Equal("TOSLKF50A-40", tKit.Label);
            // A kit with a thru is of its connector's sex, as the plain kits are.
            Assert.Equal(ConnectorSex.Female, tKit.Sex);
            Assert.Equal(ConnectorSex.Male, Kits.ResolveKit<ICalKit>(CalMethod.SOLT, LineType.Coaxial, ConnectorId.NConn_M_T8).Sex);
            Assert.NotNull(tKit.Thru);
            Assert.Equal(0.0, tKit.Thru.Length);

            // A connector with no kit of that kind is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => Kits.ResolveKit<ICalKit>(CalMethod.SSLT, LineType.Coaxial, ConnectorId.NConn_M));
        }

        [Fact]
        public void TheKitsOfANamedApplicationLieInItsOwnStore()
        {
            var kits = CalKitFactory.GetCalKits("VNA_APP");
            var store = ZENDARO.ObjectContainer.ObjectRepository.Instance().TryResolveNamed<ZENDARO.ObjectContainer.IAppObjectStore>("VNA_APP");
            Assert.NotNull(store);
            Assert.Same(kits.ResolveKit<ICalKit>(CalMethod.SOLT, LineType.Coaxial, ConnectorId.NConn_M),
                store.NamedStore.ResolveNamed<ICalKit, ConnectorId>("SOLTCoaxialNConn_M", ConnectorId.NConn_M));
        }

        [Fact]
        public void AKitsThirdShortIsSavedAndRecalled()
        {
            var saved = new CalKit(ConnectorId.NConn_M, ConnectorSex.None, "SSS",
                new Dictionary<CalKitConst.ModelType, ICalModel> { { CalKitConst.ModelType.Short3, new ShortModel(1e-12, 2e-24, 3e-33, 4e-42, 0.005) } });
            var recalled = new CalKit(ConnectorId.NConn_M, ConnectorSex.None, "",
                new Dictionary<CalKitConst.ModelType, ICalModel> { { CalKitConst.ModelType.Short3, new ShortModel() } });
            saved.ToXElement().Recall(recalled);
            Assert.Equal(1e-12, recalled.Short3.Inductance0);
            Assert.Equal(4e-42, recalled.Short3.Inductance3);
            Assert.Equal(0.005, recalled.Short3.Length);
        }

        [Fact]
        public void AWaveguideKitHasItsCutOffAndTwoOffsetShorts()
        {
            var kit = Kits.ResolveKit<ICalKit>(CalMethod.SSLT, LineType.Waveguide, ConnectorId.WG16);
            Assert.Equal("WG16/ER90/R100 (8.20 to 12.4 GHz)", kit.Label);
            // WR90: a = 0.9 inch, cut-off c / 2a.
            Assert.InRange(kit.WaveguideParams.CutOffFreq, 6.557e9 - 1e6, 6.557e9 + 1e6);
            // Offset shorts of 1/8 and 3/8 guide wavelength at the band centre, 10.3 GHz.
            double fc = kit.WaveguideParams.CutOffFreq, f0 = 10.3e9;
            double guideWavelength = 299792458.0 / Math.Sqrt(f0 * f0 - fc * fc);
            Assert.Equal(guideWavelength / 8, kit.Short1.Length, 5);
            Assert.Equal(3 * guideWavelength / 8, kit.Short2.Length, 5);
        }
    }
}
