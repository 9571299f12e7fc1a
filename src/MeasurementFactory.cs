namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp
{
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Provides an object to instantiate an adjacent channel power measurement.
    /// </summary>
    [ExportMeasurementFactoryAttribute("Adjacent Channel Power", "BT")]
    public sealed class MeasurementFactory : IMeasurementFactory
    {
        /// <summary>
        /// Get measurement name.
        /// </summary>
        public string MeasurementName => Measurement.MeasurementName;

        /// <summary>
        /// Gets the attribute id of the measurement enabled attribute.
        /// </summary>
        public int MeasurementEnabledAttributeIdentifier => Measurement.MeasurementEnabledAttributeIdentifier;

        /// <summary>
        /// Instantiates and returns a measurement object.
        /// </summary>
        /// <param name="modeAttributes">Mode attributes information.</param>
        /// <param name="modeMarkerCollection">Mode marker collection information.</param>
        /// <param name="colorManager">Color Manager information.</param>
        /// <returns>The ACP measurement to create.</returns>
        public IMeasurement CreateMeasurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection, IColorManager colorManager)
        {
            // Each call builds a new Measurement with its own settings panel, so no state is
            // shared between instances. The factory's name and enabled-attribute id are read from
            // the static members of Measurement, so the two always agree.
            return new Measurement(modeAttributes, modeMarkerCollection, colorManager);
        }
    }
}
