// Stand-in for the host program's traces: the ACP trace fetches its data from the analyzer session
// and places its points on the frequency axis.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    using System.Collections.Generic;

    public interface ITrace
    {
        string Label { get; }

        string LexiconName { get; }

        bool IsAvailable { get; }

        /// <summary>
        /// Fetches the spectrum, then each absolute power trace, as (frequency, value) points.
        /// </summary>
        IList<(double Frequency, float Value)[]> Fetch(AnalyzerSession session);
    }
}

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Gives the one selector string of its selectors.
    /// </summary>
    public sealed class SingleElementSelectorStringsBuilder
    {
        private readonly Dictionary<string, int> selectors;

        public SingleElementSelectorStringsBuilder(Dictionary<string, int> selectors)
        {
            this.selectors = selectors;
        }

        public string[] Build() => new[] { DriverAttribute.ToSelectorString(this.selectors) };
    }

    public static class TraceFactory
    {
        public static ITrace CreateAcpTrace(IDriverAttribute spectrumAttribute, IDriverAttribute absolutePowerAttribute, IDriverAttribute startFrequencyAttribute, IDriverAttribute frequencyResolutionAttribute, IEnumerable<IDriverAttribute> availabilityAttributes, bool flag1, IMarkerCollection markerCollection, long flag2, string label, string lexiconName)
        {
            return new AcpTrace
            {
                Spectrum = (DriverAttribute)spectrumAttribute,
                AbsolutePower = (DriverAttribute)absolutePowerAttribute,
                StartFrequency = startFrequencyAttribute,
                FrequencyResolution = frequencyResolutionAttribute,
                AvailabilityAttributes = availabilityAttributes,
                Label = label,
                LexiconName = lexiconName,
            };
        }

        private sealed class AcpTrace : ITrace
        {
            public DriverAttribute Spectrum { get; set; }

            public DriverAttribute AbsolutePower { get; set; }

            public IDriverAttribute StartFrequency { get; set; }

            public IDriverAttribute FrequencyResolution { get; set; }

            public IEnumerable<IDriverAttribute> AvailabilityAttributes { get; set; }

            public string Label { get; set; }

            public string LexiconName { get; set; }

            public bool IsAvailable => this.AvailabilityAttributes.All(AttributeUtility.IsTrue);

            public IList<(double Frequency, float Value)[]> Fetch(AnalyzerSession session)
            {
                var spectra = new List<float[]> { this.Spectrum.FetchSpectrum(session, this.Spectrum.SelectorString) };
                spectra.AddRange(this.AbsolutePower.FetchSpectrumArray(session, this.AbsolutePower.SelectorStringsBuilder.Build()));
                double start = Convert.ToDouble(this.StartFrequency.Value);
                double resolution = Convert.ToDouble(this.FrequencyResolution.Value);
                return spectra.Select(values => values.Select((value, index) => (start + (index * resolution), value)).ToArray()).ToList();
            }
        }
    }
}
