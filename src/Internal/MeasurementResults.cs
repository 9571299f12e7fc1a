/*
 * Defines the read-only result attributes that Measurement.CreateResults hands to the framework,
 * each keyed by selectors "BTSignal" 0 and "BTResult" 0 and filed under the "ACP" folder.
 * Measurement then selects the entry tagged ReferenceChannelPower as its primary result, so that
 * tag must stay in step with this list.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

    /// <summary>
    /// This class is used to collect all the measurement level result attributes for ACP trace.
    /// </summary>
    internal sealed class MeasurementResults
    {
        private static readonly string MeasurementFolder = "ACP";
        /// <summary>
        /// Both results pass this tag to MeasurementResultStateChecker, linking their state to the
        /// enabled attribute created in MeasurementAttributes.
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.MeasurementEnabled.ToString();

        public static IEnumerable<IDriverAttribute> CreateMeasurementResults()
        {
            List<IDriverAttribute> attributes = new List<IDriverAttribute>();
            // The status result uses a combined VisibilityStateChecker built from two checkers.
            // Its value map allows -1, 0 and 1, and its default of 0 maps to "Fail".
            attributes.Add(AttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadOnlyResult,
                 UpdateBehavior.SetAtCommit,
                 0xb0500a,
                 new Dictionary<string, int>
                 {
                     { "BTSignal", 0 },
                     { "BTResult", 0 },
                 },
                 true,
                 true,
                 "Measurement Status",
                 AttributeTag.AdjacentChannelPowerStatus.ToString(),
                 MeasurementFolder,
                 new VisibilityStateChecker(new IStateChecker[]
                 {
                      new MeasurementResultStateChecker(MeasurementEnabledTag),
                      new ACPInBandOffsetChannelModeVisibilityStateChecker()
                 }),
                 new Dictionary<long, string>
                 {
                     { -1, "Not Applicable" },
                     { 0, "Fail" },
                     { 1, "Pass" }
                 },
                 0,
                 true,
                 false));

            // Reference Channel Power starts as NaN, has no bounds between negative and positive
            // infinity, is in dBm, and is shown through LogUnitsFormatter.
            attributes.Add(AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnlyResult,
                UpdateBehavior.SetAtCommit,
                0xb0500b,
                new Dictionary<string, int>
                {
                    { "BTSignal", 0 },
                    { "BTResult", 0 },
                },
                true,
                true,
                "Reference Channel Power",
                AttributeTag.ReferenceChannelPower.ToString(),
                MeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.Dbm),
                new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                new LogUnitsFormatter(),
                true));

            return attributes;
        }
    }
}
