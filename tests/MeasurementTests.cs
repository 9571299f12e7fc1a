/*
 * Checks the ACP measurement through the shapes the host uses: the exported factory, the settings
 * and their rules, results and offset groups read from an analyzer session, the trace and the
 * settings panel. Most tests start from a Host, change settings by tag, then commit readings text
 * whose lines give a selector path, an attribute id or name, and one or more values. Results are
 * created by the measurement, filled by Session.Read, then formatted or checked for visibility
 * against the host's attributes.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using Xunit;

    /// <summary>
    /// One test for each job of the measurement, and the rules that the jobs rest on.
    /// </summary>
    public class MeasurementTests
    {
        [Fact]
        public void FactoryIsExportedForBtAndCreatesANewMeasurementOnEachCall()
        {
            // Single requires exactly one type in the assembly exported for mode "BT"; the ?. lets
            // types without the attribute drop out as null.
            Type type = typeof(MeasurementFactory).Assembly.GetTypes().Single(candidate => candidate.GetCustomAttribute<ExportMeasurementFactoryAttribute>()?.Mode == "BT");
            Assert.Equal("Adjacent Channel Power", type.GetCustomAttribute<ExportMeasurementFactoryAttribute>().MeasurementName);
            var factory = (IMeasurementFactory)Activator.CreateInstance(type);
            // 0xb05000 is the enabled attribute's id; the result ids in later readings, such as
            // 0xb0500a, share its upper digits.
            Assert.Equal(("Adjacent Channel Power", 0xb05000), (factory.MeasurementName, factory.MeasurementEnabledAttributeIdentifier));
            IMeasurement measurement = factory.CreateMeasurement(new IDriverAttribute[0], null, null);
            // Each call builds a fresh measurement, and an empty mode attribute list is enough to
            // build one.
            Assert.NotSame(measurement, factory.CreateMeasurement(new IDriverAttribute[0], null, null));
            Assert.Equal(("Adjacent Channel Power", "ACP", true), (measurement.Name, measurement.ShortName, measurement.SupportsCompositeMeasurement));
        }

        [Fact]
        public void SettingsStartAtTheirDefaults()
        {
            var host = new Host();
            Assert.Equal(new[] { "MeasurementEnabled", "OffsetChannelMode", "NumberOfOffsets", "BurstSynchronizationType", "AveragingEnabled", "AveragingCount", "AllTracesEnabled" }, host.Settings.Select(setting => setting.Tag));
            // Integer settings hold long values, and comparing as object checks the type, so 0 as
            // an int would not equal 0L.
            Assert.Equal(new object[] { true, 0L, 5L, 1L, false, 10L, true }, host.Settings.Select(setting => setting.Value));
            Assert.Same(host.Setting("MeasurementEnabled"), host.Measurement.MeasurementEnabledAttribute);
            // Only the two averaging settings count as data capture configuration.
            Assert.Equal(new[] { "AveragingEnabled", "AveragingCount" }, host.Measurement.GetDataCaptureConfigurationAttributesTag());
        }

        [Fact]
        public void NumberOfOffsetsIsEnabledOnlyInSymmetricMode()
        {
            var host = new Host();
            // At the default OffsetChannelMode of 0, which the test name calls symmetric,
            // NumberOfOffsets is enabled; setting "1" disables it.
            Assert.True(host.Setting("NumberOfOffsets").StateChecker.IsEnabled(host.Attributes));
            host.Setting("OffsetChannelMode").SetValue("1");
            Assert.False(host.Setting("NumberOfOffsets").StateChecker.IsEnabled(host.Attributes));
        }

        [Theory]
        [InlineData("AveragingCount", "0")]
        [InlineData("NumberOfOffsets", "101")]
        [InlineData("OffsetChannelMode", "2")]
        public void ValueOutOfRangeOrOffTheEnumIsRefused(string tag, string value)
        {
            IDriverAttribute setting = new Host().Setting(tag);
            object before = setting.Value;
            // The error message must carry the attribute's Name, and the refused value must leave
            // the old one in place.
            Assert.Contains(setting.Name, Assert.Throws<ArgumentException>(() => setting.SetValue(value)).Message);
            Assert.Equal(before, setting.Value);
        }

        [Fact]
        public void ResultsAreReadFromTheAnalyzerAndFormatted()
        {
            var host = new Host("OffsetChannelMode=1");
            // Status 0 formats through the enum table as "Fail"; -7.5 has a formatter that gives
            // "-7.50" and power units that add " dBm".
            host.Commit("BTSignal0/BTResult0 0xb0500a 0\nBTSignal0/BTResult0 0xb0500b -7.5");
            List<IDriverAttribute> results = host.Measurement.CreateResults().ToList();
            host.Session.Read(results);
            Assert.Equal(new[] { "Measurement Status: Fail", "Reference Channel Power: -7.50 dBm" }, results.Select(host.Measurement.CreateResultsFormatter().Format));
            Assert.Equal(new[] { results[1] }, host.Measurement.PrimaryResultsAttributes);
            // In offset mode 1 both results are visible, unlike the default mode below.
            Assert.All(results, result => Assert.True(host.IsVisible(result)));
        }

        [Fact]
        public void StatusIsHiddenInSymmetricModeAndAllResultsWhileTheMeasurementIsDisabled()
        {
            var host = new Host();
            List<IDriverAttribute> results = host.Measurement.CreateResults().ToList();
            // In the default mode only the status is hidden; disabling the measurement hides the
            // power too.
            Assert.Equal(new[] { false, true }, results.Select(host.IsVisible));
            host.Setting("MeasurementEnabled").SetValue("false");
            Assert.Equal(new[] { false, false }, results.Select(host.IsVisible));
        }

        [Fact]
        public void OffsetGroupsFollowTheNumberOfOffsetsThatTheAnalyzerReports()
        {
            var host = new Host("OffsetChannelMode=1");
            // Count 0xb05003 is 2, so two groups; offset 1 gets a frequency and two results, and
            // the groups' selectors count from zero, so groups[1] reads them.
            host.Commit("BTSignal0 0xb05003 2\nBTSignal0/BToffset1 0xb05004 2e6\nBTSignal0/BTResult0/BToffsetResult1 0xb0500e 3.5\nBTSignal0/BTResult0/BToffsetResult1 0xb05011 4.5");
            IRepeatedAttributesCollection collection = host.Measurement.CreateResultCollections().Single();
            host.Session.Read(new[] { collection.CountAttribute });
            List<IRepeatedAttributeGroup> groups = collection.CreateGroups().ToList();
            Assert.Equal(2, groups.Count);
            List<IDriverAttribute> second = groups[1].Attributes.ToList();
            host.Session.Read(second);
            // The unread results stay NaN, and NaN equals NaN when compared as boxed doubles, so
            // the assertion holds.
            Assert.Equal(new object[] { 2e6, double.NaN, double.NaN, 3.5, double.NaN, double.NaN, 4.5 }, second.Select(result => result.Value));
            Assert.All(second, result => Assert.True(host.IsVisible(result)));
        }

        [Fact]
        public void MarginsAreHiddenInSymmetricMode()
        {
            var host = new Host("NumberOfOffsets=1");
            // The readings are empty, so only the committed settings, including NumberOfOffsets=1,
            // reach the session; the test expects one group.
            host.Commit(string.Empty);
            IRepeatedAttributesCollection collection = host.Measurement.CreateResultCollections().Single();
            host.Session.Read(new[] { collection.CountAttribute });
            // The fourth and seventh attributes, the margins, are hidden in the default mode.
            Assert.Equal(new[] { true, true, true, false, true, true, false }, collection.CreateGroups().Single().Attributes.Select(host.IsVisible));
        }

        [Fact]
        public void TracePlacesTheSpectrumAndAbsolutePowerOnTheFrequencyAxis()
        {
            var host = new Host();
            // Start 2.4e9 and resolution 1e6 put point i at 2.4e9 + i * 1e6, so the three spectrum
            // values land at 2.4e9, 2.401e9 and 2.402e9.
            host.Commit("BTSignal0 BtAcpStartFrequency 2.4e9\nBTSignal0 BtAcpFrequencyResolution 1e6\nBTSignal0/BTResult0 BtAcpTrace -50 -10 -40\nBTSignal0/BTResult0 BtAcpAbsolutePowerTrace -9 -8");
            // The trace reads start and resolution from the mode attributes' values, so they must
            // be read first.
            host.Session.Read(host.ModeAttributes);
            ITrace trace = host.Measurement.CreateTraces(host.Attributes, host.Measurement.CreateResultCollections(), null).Single();
            // The default visible trace is the very instance that CreateTraces returned.
            Assert.Equal(new[] { trace }, host.Measurement.DefaultVisibleTraces);
            Assert.True(trace.IsAvailable);
            IList<(double Frequency, float Value)[]> data = trace.Fetch(host.Session);
            // The spectrum comes first in the fetched list, then each absolute power trace.
            Assert.Equal(new[] { (2.4e9, -50f), (2.401e9, -10f), (2.402e9, -40f) }, data[0]);
            Assert.Equal(new[] { (2.4e9, -9f), (2.401e9, -8f) }, data[1]);
        }

        [Fact]
        public void TraceIsUnavailableWhileAllTracesEnabledIsOff()
        {
            var host = new Host("AllTracesEnabled=false");
            // One false availability attribute is enough to make the trace unavailable.
            Assert.False(host.Measurement.CreateTraces(host.Attributes, host.Measurement.CreateResultCollections(), null).Single().IsAvailable);
        }

        [Fact]
        public void SettingsPanelListsTheSettingsThatTheMeasurementCreates()
        {
            var host = new Host();
            var panel = (IMeasurementSettingsPanelMultipleMeasurements)host.Measurement.SettingsPanel;
            // ToDictionary throws on a repeated tag, so every setting tag must be unique.
            Dictionary<string, IDriverAttribute> dictionary = host.Settings.ToDictionary(setting => setting.Tag);
            var builder = new SettingsPanelBuilder();
            var collections = new Dictionary<string, IRepeatedAttributesCollection>();
            // The builder drops tags missing from the dictionary, so every tag listed here is one
            // the measurement created.
            Assert.Equal(new[] { "OffsetChannelMode" }, panel.CreateTier1ViewModelAttributes(builder, dictionary, collections).Select(viewModel => viewModel.Attribute.Tag));
            IInstrumentPanelsTierTwoListItem item = panel.CreateTierTwoListItems(builder, dictionary, collections).Single();
            Assert.Equal(("ACP", "Adjacent Channel Power"), (item.Label, item.MeasurementName));
            Assert.Equal(
                new[] { "Offset Settings/OffsetChannelMode", "Offset Settings/NumberOfOffsets", "Averaging/AveragingEnabled", "Averaging/AveragingCount" },
                item.CreateViewModelAttributes().Select(viewModel => viewModel.Group + "/" + viewModel.Attribute.Tag));
        }
    }
}
