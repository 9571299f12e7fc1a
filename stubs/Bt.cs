// Stand-in for the BT mode's part of the host program: the attribute tags, the trace lexicon and
// the static operations that fetch the ACP traces from the analyzer.
namespace NationalInstruments.InstrumentFramework.RFmx.BT
{
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    public enum AttributeTag
    {
        MeasurementEnabled,
        OffsetChannelMode,
        NumberOfOffsets,
        BurstSynchronizationType,
        AveragingEnabled,
        AveragingCount,
        AllTracesEnabled,
        AdjacentChannelPowerStatus,
        ReferenceChannelPower,
        BtAcpNumberOfOffsets,
        BtAcpOffsetIndex,
        BtAcpOffsetFrequency,
        BtAcpLowerOffsetAbsolutePower,
        BtAcpLowerOffsetRelativePower,
        BtAcpLowerOffsetMargin,
        BtAcpUpperOffsetAbsolutePower,
        BtAcpUpperOffsetRelativePower,
        BtAcpUpperOffsetMargin,
        BtAcpStartFrequency,
        BtAcpFrequencyResolution,
        BtAcpTrace,
        BtAcpAbsolutePowerTrace,
        BtAcpIntegrationBandwidth,
        BtAcpOffsetStartFrequency,
        BtAcpOffsetFrequencySpacing,
        BtAcpOffsetIntegrationBandwidth,
        BtAcpLowerOffsetSidebandMode,
        BtAcpUpperOffsetSidebandMode,
        BtAcpUpperReferenceChannelDirection,
        BtAcpUpperReferenceChannelIntegrationBandwidth,
        BtAcpUpperReferenceChannelInbandOffset,
        BtAcpLowerReferenceChannelDirection,
        BtAcpLowerReferenceChannelIntegrationBandwidth,
        BtAcpLowerReferenceChannelInbandOffset,
        BtAcpSweepMode,
        BtAcpAveragingType,
        BtAcpNumberOfSweepsToAnalyze,
        BtAcpInbandAveragingResultWeighting,
        BtAcpSpectrumInbandAveragingMode,
    }

    public static class ConfigurationLexicon
    {
        public const string ACPTrace = "ACPTrace";
    }

    /// <summary>
    /// Fetches the ACP traces from the analyzer session.
    /// </summary>
    public static class StaticModeOperations
    {
        public static float[] FetchAcpSpectrum(AnalyzerSession session, string selectorString)
        {
            return session.Fetch(selectorString, AttributeTag.BtAcpTrace.ToString());
        }

        public static float[][] FetchAbsolutePowerTrace(AnalyzerSession session, string[] selectorStrings)
        {
            return selectorStrings.Select(selectorString => session.Fetch(selectorString, AttributeTag.BtAcpAbsolutePowerTrace.ToString())).ToArray();
        }
    }
}
