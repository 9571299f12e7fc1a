using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    /// <summary>
    /// Formats the measurement results.
    /// </summary>
    internal class MeasurementResultsFormatter : BaseMeasurementResultsFormatter
    {
    }
}
