using System.Collections.Generic;
using RFSigAnStrings = NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    /// <summary>
    /// Creates wrappers on the measurement static traces.
    /// </summary>
    internal sealed class MeasurementTraces
    {
        /// <summary>
        /// Creates all static traces.
        /// </summary>
        public static IEnumerable<ITrace> CreateMeasurementTraces(IEnumerable<IDriverAttribute> modeAttributes,
            IEnumerable<IRepeatedAttributesCollection> modeAttributesCollections,
            IMarkerCollection modeMarkerCollection)
        {
            // Returns a single ACP trace that combines the spectrum and absolute power data,
            // positioned on the frequency axis by the mode's start frequency and frequency
            // resolution attributes.
            return new List<ITrace>()
            {
                TraceFactory.CreateAcpTrace(CreateSpectrumAttribute(),
                    CreateAbsolutePowerAttribute(),
                    AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.BtAcpStartFrequency.ToString()),
                    AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.BtAcpFrequencyResolution.ToString()),
                    CreateAttributeDeterminingTraceAvailability(modeAttributes),
                    false,
                    modeMarkerCollection, -1L,
                    TraceLabel, ConfigurationLexicon.ACPTrace),
            };
        }

        /// <summary>
        /// Creates the attributes that control the availability of the trace.
        /// </summary>
        /// <param name="modeAttributes">The attributes that belong to this measurement.</param>
        /// <returns>An enumeration over all attributes that control the availability of the trace.</returns>
        private static IEnumerable<IDriverAttribute> CreateAttributeDeterminingTraceAvailability(
            IEnumerable<IDriverAttribute> modeAttributes)
        {
            // The trace becomes available only when both the measurement enabled attribute and the
            // measurement trace enabled attribute are set, and the same two tags drive the state
            // checkers below.
            return new List<IDriverAttribute>()
            {
                AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementEnabledTag),
                AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementTraceEnabledTag)
            };
        }

        /// <summary>
        /// Creates the spectrum attribute.
        /// </summary>
        /// <returns>A reference to an attribute that controls the values of the data source that will be used by the trace. </returns>
        private static IDriverAttribute CreateSpectrumAttribute()
        {
            // The spectrum is fetched by StaticModeOperations.FetchAcpSpectrum, using the shared
            // result selector with BTSignal 0 and BTResult 0.
            return AttributeFactory.CreateFloatSpectrumAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone,
                0, ResultSelectors, true, "ACP Trace", 
                AttributeTag.BtAcpTrace.ToString(), string.Empty, new MeasurementTraceStateChecker(MeasurementEnabledTag, MeasurementTraceEnabledTag),
                StaticModeOperations.FetchAcpSpectrum,
                new DefaultMetricUnitsChecker(Units.Power));
        }

        /// <summary>
        /// Creates the absolute power attribute.
        /// </summary>
        /// <returns>A reference to an attribute that controls the values of the data source that will be used by the trace. </returns>
        private static IDriverAttribute CreateAbsolutePowerAttribute()
        {
            // The absolute power trace is an array of spectra; it is fetched through
            // FetchAbsolutePowerTrace using a single-element selector builder that wraps the same
            // selector.
            return AttributeFactory.CreateFloatSpectrumArrayAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone,
                0, ResultSelectors, true, "ACP Absolute Power Trace", AttributeTag.BtAcpAbsolutePowerTrace.ToString(),
                string.Empty, new MeasurementTraceStateChecker(MeasurementEnabledTag, MeasurementTraceEnabledTag),
                new SingleElementSelectorStringsBuilder(ResultSelectors),
                StaticModeOperations.FetchAbsolutePowerTrace,
                new DefaultMetricUnitsChecker(Units.Power));
        }
        /// <summary>
        /// Measurement Trace Enabled
        /// </summary>
        private static readonly string MeasurementTraceEnabledTag = AttributeTag.AllTracesEnabled.ToString();
        /// <summary>
        /// Measurement Enabled
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.MeasurementEnabled.ToString();
        /// <summary>
        /// Trace Label
        /// </summary>
        private static readonly string TraceLabel = RFSigAnStrings.TraceLabel;
        /// <summary>
        /// Selectors of the result traces
        /// </summary>
        private static readonly Dictionary<string, int> ResultSelectors = new Dictionary<string, int>() { { "BTSignal", 0 }, { "BTResult", 0 } };
    }

}
