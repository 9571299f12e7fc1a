/*
 * Stands in for the host around one measurement in a test: two read-only frequency mode
 * attributes, a measurement from MeasurementFactory built with them and null markers and colours,
 * and that measurement's settings with any "tag=value" overrides applied in the order given.
 * Attributes puts the mode attributes ahead of the settings, and state checkers judge visibility
 * against that list, so a setting changed through Setting shows in the next check. Commit hands
 * the settings to the session and then loads the readings text through a temporary file, so the
 * session holds both before a test reads results.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Does the host's part for a test: creates the measurement through its factory with the
    /// mode's two attributes, creates and sets its settings, and commits them to an analyzer session.
    /// </summary>
    internal sealed class Host
    {
        /// <summary>
        /// Each entry is split on '=', so "OffsetChannelMode=1" sets OffsetChannelMode from the
        /// text "1"; an entry without '=' fails on setting[1], and SetValue throws
        /// ArgumentException for a value out of range.
        /// </summary>
        public Host(params string[] settings)
        {
            // The tag names come from AttributeTag, so these attributes are "BtAcpStartFrequency"
            // and "BtAcpFrequencyResolution", the names the trace test's readings give them.
            this.ModeAttributes = new[] { CreateModeAttribute(AttributeTag.BtAcpStartFrequency), CreateModeAttribute(AttributeTag.BtAcpFrequencyResolution) };
            this.Measurement = new MeasurementFactory().CreateMeasurement(this.ModeAttributes, null, null);
            // The settings are materialized once, so Setting, Attributes and Commit all act on the
            // same instances and a value set here is the one the session later receives.
            this.Settings = this.Measurement.CreateAttributes().ToList();
            foreach (string[] setting in settings.Select(setting => setting.Split('=')))
            {
                this.Setting(setting[0]).SetValue(setting[1]);
            }
        }

        public IDriverAttribute[] ModeAttributes { get; }

        public IMeasurement Measurement { get; }

        public List<IDriverAttribute> Settings { get; }

        public AnalyzerSession Session { get; } = new AnalyzerSession();

        /// <summary>
        /// Rebuilt on every get, with mode attributes first, so a checker always sees current
        /// values.
        /// </summary>
        public List<IDriverAttribute> Attributes => this.ModeAttributes.Concat(this.Settings).ToList();

        public IDriverAttribute Setting(string tag) => AttributeUtility.GetAttributeFromTag(this.Settings, tag);

        /// <summary>
        /// Visibility is judged against mode attributes and settings only, never against other
        /// results.
        /// </summary>
        public bool IsVisible(IDriverAttribute attribute) => attribute.StateChecker.IsVisible(this.Attributes);

        /// <summary>
        /// Commits the settings, then loads the readings as the analyzer's.
        /// </summary>
        public void Commit(string readings)
        {
            // Settings go to the session before the readings are loaded.
            this.Session.Commit(this.Settings);
            string path = Path.GetTempFileName();
            File.WriteAllText(path, readings);
            this.Session.Load(path);
            File.Delete(path);
        }

        /// <summary>
        /// Both mode attributes are read-only doubles in frequency units with a lower bound of
        /// zero.
        /// </summary>
        private static IDriverAttribute CreateModeAttribute(AttributeTag tag)
        {
            return AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0, new Dictionary<string, int> { { "BTSignal", 0 } }, true, true, tag.ToString(), tag.ToString(), "Mode", new DefaultStateChecker(), double.NaN, new DefaultMetricUnitsChecker(Units.Frequency), new DefaultDoubleRangeChecker(0, double.PositiveInfinity), 6, DoubleFormattingMode.CompactDecimalString, true);
        }
    }
}
