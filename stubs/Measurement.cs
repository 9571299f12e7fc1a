// Stand-in for the host program's measurement base class and results formatter.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    /// <summary>
    /// The host's markers; the plug-in only hands them on.
    /// </summary>
    public interface IMarkerCollection
    {
    }

    /// <summary>
    /// The host's trace colours; the plug-in only hands them on.
    /// </summary>
    public interface IColorManager
    {
    }
}

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;

    /// <summary>
    /// The base of every measurement that the host loads.
    /// </summary>
    public abstract class BaseMeasurement : IMeasurement
    {
        protected BaseMeasurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection, IColorManager colorManager)
        {
        }

        public abstract string Name { get; }

        public abstract string ShortName { get; }

        public abstract bool SupportsCompositeMeasurement { get; }

        public abstract IDriverAttribute MeasurementEnabledAttribute { get; }

        public abstract IMeasurementSettingsPanel SettingsPanel { get; }

        public abstract IEnumerable<ITrace> DefaultVisibleTraces { get; }

        public abstract IEnumerable<IDriverAttribute> PrimaryResultsAttributes { get; }

        public abstract IEnumerable<IDriverAttribute> CreateAttributes();

        public abstract IEnumerable<string> GetDataCaptureConfigurationAttributesTag();

        public abstract IEnumerable<IDriverAttribute> CreateResults();

        public abstract IMeasurementResultsFormatter CreateResultsFormatter();

        public abstract IEnumerable<IRepeatedAttributesCollection> CreateAttributeCollections();

        public abstract IEnumerable<IRepeatedAttributesCollection> CreateResultCollections();

        public abstract IEnumerable<ITrace> CreateTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection markerCollection);
    }

    /// <summary>
    /// Turns a result into the text that the host shows.
    /// </summary>
    public interface IMeasurementResultsFormatter
    {
        string Format(IDriverAttribute result);
    }

    /// <summary>
    /// Shows a result as its name, its value and its units.
    /// </summary>
    public class BaseMeasurementResultsFormatter : IMeasurementResultsFormatter
    {
        public string Format(IDriverAttribute result)
        {
            var attribute = (DriverAttribute)result;
            string text;
            if (attribute.EnumValues != null && attribute.EnumValues.TryGetValue(Convert.ToInt64(attribute.Value, CultureInfo.InvariantCulture), out text))
            {
                return attribute.Name + ": " + text;
            }

            text = attribute.Value is double && attribute.Formatter != null ? attribute.Formatter((double)attribute.Value) : Convert.ToString(attribute.Value, CultureInfo.InvariantCulture);
            return attribute.Name + ": " + text + UnitsText(attribute.Units);
        }

        private static string UnitsText(Units units)
        {
            switch (units)
            {
                case Units.Dbm:
                case Units.Power:
                    return " dBm";
                case Units.TimeDomainPower:
                    return " dB";
                case Units.Frequency:
                    return " Hz";
                default:
                    return string.Empty;
            }
        }
    }
}
