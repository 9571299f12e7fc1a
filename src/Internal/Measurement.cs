namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

    /// <summary>
    /// Represents present instance of ACP measurement. This is the starting point for ACP measurement.
    /// </summary>
    internal class Measurement : BaseMeasurement
    {
        /// <summary>
        /// Only the averaging settings are reported as data capture configuration. Add a tag here
        /// if another setting should also count as part of the capture.
        /// </summary>
        private static readonly AttributeTag[] AttributesForDataCaptureConfiguration =
        {
            AttributeTag.AveragingEnabled,
            AttributeTag.AveragingCount
        };

        private readonly IMeasurementSettingsPanel settingsPanel;
        /// <summary>
        /// This stays null until CreateAttributes runs, so MeasurementEnabledAttribute has no value
        /// before then.
        /// </summary>
        private IDriverAttribute measurementEnabledAttribute;
        /// <summary>
        /// This is set by CreateTraces, and every trace created there is visible by default.
        /// </summary>
        private IEnumerable<ITrace> defaultVisibleTraces;
        /// <summary>
        /// This stays null until CreateResults runs. It is filled by looking up each tag in
        /// primaryResultsTags.
        /// </summary>
        private IEnumerable<IDriverAttribute> primaryResults;

        /// <summary>
        /// Reference channel power is the only primary result. Every tag listed here must match a
        /// result created in MeasurementResults.
        /// </summary>
        private readonly IEnumerable<string> primaryResultsTags = new List<string> { AttributeTag.ReferenceChannelPower.ToString() };
        private readonly string measurementEnabledTag = AttributeTag.MeasurementEnabled.ToString();

        /// <summary>
        /// Initializes a new instance of the Measurement class.
        /// </summary>
        /// <param name="modeAttributes">Mode attributes for measurement object.</param>
        /// <param name="modeMarkerCollection">MarkerCollection for measurement object.</param>
        /// <param name="colorManager">ColorManager for measurement object.</param>
        public Measurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection, IColorManager colorManager)
            : base(modeAttributes, modeMarkerCollection, colorManager)
        {
            // The settings panel is created once per measurement and returned by the SettingsPanel
            // property on every read.
            this.settingsPanel = new SettingsPanel();
        }

        /// <summary>
        /// Gets the name of the measurement as a string.
        /// </summary>
        public static string MeasurementName => Strings.AdjacentChannelPower;

        /// <summary>
        /// Gets the attribute id of attribute that represent measurement enabled attribute
        /// </summary>
        public static int MeasurementEnabledAttributeIdentifier => 0xb05000;

        /// <summary>
        /// Gets the name of the measurement as a string. This name has data only about this measurement.
        /// </summary>
        public override string Name => MeasurementName;

        /// <summary>
        /// Gets the short name of the measurement as a string.
        /// </summary>
        public override string ShortName => Strings.ACP;

        /// <summary>
        /// Gets the property which tells whether the measurement supports compositing or not.
        /// </summary>
        public override bool SupportsCompositeMeasurement => true;

        /// <summary>
        /// Gets the mode enabled attribute for this measurement.
        /// </summary>
        public override IDriverAttribute MeasurementEnabledAttribute => this.measurementEnabledAttribute;

        /// <summary>
        /// Gets the instance of the measurement level settings panel.
        /// </summary>
        public override IMeasurementSettingsPanel SettingsPanel => this.settingsPanel;

        /// <summary>
        /// Gets the traces which should be visible by default.
        /// </summary>
        public override IEnumerable<ITrace> DefaultVisibleTraces => this.defaultVisibleTraces;

        /// <summary>
        /// Gets primary result attributes for the measurement.
        /// </summary>
        public override IEnumerable<IDriverAttribute> PrimaryResultsAttributes => this.primaryResults;

        /// <summary>
        /// Create the measurement attributes
        /// </summary>
        /// <returns>IEnumerable of IDriverAttribute type which contains the measurement attributes</returns>
        public override IEnumerable<IDriverAttribute> CreateAttributes()
        {
            var attributes = MeasurementAttributes.CreateMeasurementAttributes();
            // The lookup uses the MeasurementEnabled tag, so it depends on MeasurementAttributes
            // creating an attribute with that tag. Calling this method again replaces the cached
            // attribute with the one from the new list.
            this.measurementEnabledAttribute = AttributeUtility.GetAttributeFromTag(attributes, this.measurementEnabledTag);
            return attributes;
        }

        /// <summary>
        /// Gets the tags of the attributes that belong to the data capture configuration.
        /// </summary>
        /// <returns>A list of Tags.</returns>
        public override IEnumerable<string> GetDataCaptureConfigurationAttributesTag()
        {
            // The enum values are turned into strings because attributes are identified by their
            // tag strings.
            return AttributesForDataCaptureConfiguration.Select(x => x.ToString());
        }

        /// <summary>
        /// Create the measurement results
        /// </summary>
        /// <returns>IEnumerable of IDriverAttribute type which contains result attributes</returns>
        public override IEnumerable<IDriverAttribute> CreateResults()
        {
            var results = MeasurementResults.CreateMeasurementResults();
            // ToArray runs the lookup once, so the primary results refer to this exact results
            // list. Calling the method again rebuilds them.
            this.primaryResults = this.primaryResultsTags.Select(resultsTag => AttributeUtility.GetAttributeFromTag(results, resultsTag)).ToArray();
            return results;
        }

        /// <summary>
        /// Get the results formatter associated with the measurement.
        /// </summary>
        /// <returns>Returns the instance of the IMeasurementResultsFormatter.</returns>
        public override IMeasurementResultsFormatter CreateResultsFormatter()
        {
            return new MeasurementResultsFormatter();
        }

        /// <summary>
        /// This method will create the measurement attribute collections
        /// </summary>
        /// <returns>The collection for measurement level attributes</returns>
        public override IEnumerable<IRepeatedAttributesCollection> CreateAttributeCollections()
        {
            // This measurement has no repeated attribute collections at measurement level.
            return Enumerable.Empty<IRepeatedAttributesCollection>();
        }

        /// <summary>
        /// This method will create the measurement results collection
        /// </summary>
        /// <returns>The collection for measurement level results</returns>
        public override IEnumerable<IRepeatedAttributesCollection> CreateResultCollections()
        {
            return MeasurementResultsCollections.CreateResultsCollections();
        }

        /// <summary>
        /// Create traces used to display the measured results.
        /// </summary>
        /// <param name="modeAttributes">Mode attributes for ACP.</param>
        /// <param name="measurementResultCollections">Results collection for ACP.</param>
        /// <param name="markerCollection">Marker collection for ACP.</param>
        /// <returns>IEnumerable of ITrace type which contains traces used to display the measured results.</returns>
        public override IEnumerable<ITrace> CreateTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection markerCollection)
        {
            var traces = MeasurementTraces.CreateMeasurementTraces(modeAttributes, measurementResultCollections, markerCollection);
            // The same sequence is both returned and kept as the default visible traces, so every
            // trace starts out visible.
            this.defaultVisibleTraces = traces;
            return traces;
        }
    }
}
