// Stand-in for the host program's attribute types: IDriverAttribute, the one attribute class behind
// every AttributeFactory overload, its units, range and formatting helpers, and AttributeUtility.
namespace NationalInstruments.InstrumentFramework
{
    using System;

    /// <summary>
    /// An inclusive range of values.
    /// </summary>
    public class Range
    {
        public Range(double minimum, double maximum)
        {
            this.Minimum = minimum;
            this.Maximum = maximum;
        }

        public double Minimum { get; }

        public double Maximum { get; }

        public bool Contains(object value)
        {
            double number = Convert.ToDouble(value);
            return number >= this.Minimum && number <= this.Maximum;
        }
    }
}

namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    using System.Collections.Generic;

    /// <summary>
    /// Whether the host writes an attribute to the analyzer or reads it back.
    /// </summary>
    public enum AttributeAccess
    {
        ReadWriteInput,
        ReadOnlyResult,
        ReadOnly,
    }

    /// <summary>
    /// When the host applies an attribute; the stand-in does not use it.
    /// </summary>
    public enum UpdateBehavior
    {
        SetAtCommit,
        CoerceNone,
        CoerceManually,
    }

    public enum Units
    {
        None,
        Unitless,
        Dbm,
        Power,
        TimeDomainPower,
        Frequency,
    }

    /// <summary>
    /// Tells from the host's attributes whether an attribute is enabled and visible.
    /// </summary>
    public interface IStateChecker
    {
        bool IsEnabled(IEnumerable<IDriverAttribute> attributes);

        bool IsVisible(IEnumerable<IDriverAttribute> attributes);
    }

    /// <summary>
    /// A setting or result of the analyzer.
    /// </summary>
    public interface IDriverAttribute
    {
        int Id { get; }

        string SelectorString { get; }

        string Name { get; }

        string Tag { get; }

        AttributeAccess Access { get; }

        IStateChecker StateChecker { get; }

        object Value { get; }

        /// <summary>
        /// Sets the value, converted to the type of the default; throws ArgumentException when the
        /// attribute does not take it.
        /// </summary>
        void SetValue(object value);
    }
}

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    public enum DoubleFormattingMode
    {
        CompactDecimalString,
    }

    public sealed class DefaultMetricUnitsChecker
    {
        public DefaultMetricUnitsChecker(Units units)
        {
            this.Units = units;
        }

        public Units Units { get; }
    }

    public sealed class DefaultIntegerRangeChecker : Range
    {
        public DefaultIntegerRangeChecker(long minimum, long maximum)
            : base(minimum, maximum)
        {
        }
    }

    public sealed class DefaultDoubleRangeChecker : Range
    {
        public DefaultDoubleRangeChecker(double minimum, double maximum)
            : base(minimum, maximum)
        {
        }
    }

    /// <summary>
    /// Shows a logarithmic value with two decimals.
    /// </summary>
    public sealed class LogUnitsFormatter
    {
        public string Format(double value) => value.ToString("F2", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The attribute behind every factory overload.
    /// </summary>
    public sealed class DriverAttribute : IDriverAttribute
    {
        public DriverAttribute(AttributeAccess access, int id, IDictionary<string, int> selectors, string name, string tag, string folder, IStateChecker stateChecker, object defaultValue)
        {
            this.Access = access;
            this.Id = id;
            this.Selectors = selectors;
            this.Name = name;
            this.Tag = tag;
            this.Folder = folder;
            this.StateChecker = stateChecker;
            this.Value = defaultValue;
        }

        public int Id { get; }

        public IDictionary<string, int> Selectors { get; }

        public string SelectorString => ToSelectorString(this.Selectors);

        public string Name { get; }

        public string Tag { get; }

        public string Folder { get; }

        public AttributeAccess Access { get; }

        public IStateChecker StateChecker { get; }

        public object Value { get; private set; }

        public Units Units { get; set; }

        public Range Range { get; set; }

        public IDictionary<long, string> EnumValues { get; set; }

        public Func<double, string> Formatter { get; set; }

        public AttributeFactory.FetchSpectrumDelegate FetchSpectrum { get; set; }

        public AttributeFactory.FetchSpectrumArrayDelegate FetchSpectrumArray { get; set; }

        public SingleElementSelectorStringsBuilder SelectorStringsBuilder { get; set; }

        /// <summary>
        /// Joins selectors as the analyzer names them, e.g. BTSignal0/BTResult0/BToffsetResult2.
        /// </summary>
        public static string ToSelectorString(IDictionary<string, int> selectors) => string.Join("/", selectors.Select(selector => selector.Key + selector.Value));

        public void SetValue(object value)
        {
            object converted = null;
            try
            {
                converted = Convert.ChangeType(value, this.Value.GetType(), CultureInfo.InvariantCulture);
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
            {
            }

            if (converted == null || (this.EnumValues != null && !this.EnumValues.ContainsKey(Convert.ToInt64(converted))) || (this.Range != null && !this.Range.Contains(converted)))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} takes {1}, not {2}", this.Name, this.Takes(), value));
            }

            this.Value = converted;
        }

        private string Takes()
        {
            if (this.EnumValues != null)
            {
                return "one of " + string.Join(", ", this.EnumValues.Select(pair => pair.Key + " (" + pair.Value + ")"));
            }

            return this.Range != null ? string.Format(CultureInfo.InvariantCulture, "a value from {0} to {1}", this.Range.Minimum, this.Range.Maximum) : "a " + this.Value.GetType().Name;
        }
    }

    /// <summary>
    /// Creates the host's attributes. Flags whose meaning the callers do not show are accepted and
    /// otherwise ignored.
    /// </summary>
    public static class AttributeFactory
    {
        public delegate float[] FetchSpectrumDelegate(AnalyzerSession session, string selectorString);

        public delegate float[][] FetchSpectrumArrayDelegate(AnalyzerSession session, string[] selectorStrings);

        public static IDriverAttribute CreateMeasurementEnabledAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, int allTracesEnabledId, Dictionary<string, int> selectors, bool flag1, bool flag2, string name, string tag, string folder, IStateChecker stateChecker, bool defaultValue)
        {
            return new DriverAttribute(access, id, selectors, name, tag, folder, stateChecker, defaultValue);
        }

        public static IDriverAttribute CreateEnumAttribute<T>(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, bool flag2, string name, string tag, string folder, IStateChecker stateChecker, Dictionary<T, string> enumValues, T defaultValue, bool flag3, bool flag4)
        {
            return new DriverAttribute(access, id, selectors, name, tag, folder, stateChecker, defaultValue)
            {
                EnumValues = enumValues.ToDictionary(pair => Convert.ToInt64(pair.Key), pair => pair.Value),
            };
        }

        public static IDriverAttribute CreateIntegerAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, bool flag2, string name, string tag, string folder, IStateChecker stateChecker, long defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, bool flag3)
        {
            return new DriverAttribute(access, id, selectors, name, tag, folder, stateChecker, defaultValue) { Units = unitsChecker.Units, Range = range };
        }

        public static IDriverAttribute CreateIntegerCoercibleAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, bool flag2, string name, string tag, string folder, IStateChecker stateChecker, long defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, bool flag3)
        {
            return CreateIntegerAttribute(access, updateBehavior, id, selectors, flag1, flag2, name, tag, folder, stateChecker, defaultValue, unitsChecker, range, flag3);
        }

        public static IDriverAttribute CreateBooleanAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, bool flag2, string name, string tag, string folder, IStateChecker stateChecker, bool defaultValue, bool flag3)
        {
            return new DriverAttribute(access, id, selectors, name, tag, folder, stateChecker, defaultValue);
        }

        public static IDriverAttribute CreateBooleanEnumAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, bool flag2, string name, string tag, string folder, IStateChecker stateChecker, bool defaultValue, bool flag3)
        {
            return CreateBooleanAttribute(access, updateBehavior, id, selectors, flag1, flag2, name, tag, folder, stateChecker, defaultValue, flag3);
        }

        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, bool flag2, string name, string tag, string folder, IStateChecker stateChecker, double defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, LogUnitsFormatter formatter, bool flag3)
        {
            return new DriverAttribute(access, id, selectors, name, tag, folder, stateChecker, defaultValue) { Units = unitsChecker.Units, Range = range, Formatter = formatter.Format };
        }

        public static IDriverAttribute CreateDoubleAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, bool flag2, string name, string tag, string folder, IStateChecker stateChecker, double defaultValue, DefaultMetricUnitsChecker unitsChecker, Range range, int significantDigits, DoubleFormattingMode formattingMode, bool flag3)
        {
            return new DriverAttribute(access, id, selectors, name, tag, folder, stateChecker, defaultValue)
            {
                Units = unitsChecker.Units,
                Range = range,
                Formatter = value => value.ToString("G" + significantDigits, CultureInfo.InvariantCulture),
            };
        }

        public static IDriverAttribute CreateFloatSpectrumAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, string name, string tag, string folder, IStateChecker stateChecker, FetchSpectrumDelegate fetch, DefaultMetricUnitsChecker unitsChecker)
        {
            return new DriverAttribute(access, id, selectors, name, tag, folder, stateChecker, null) { Units = unitsChecker.Units, FetchSpectrum = fetch };
        }

        public static IDriverAttribute CreateFloatSpectrumArrayAttribute(AttributeAccess access, UpdateBehavior updateBehavior, int id, Dictionary<string, int> selectors, bool flag1, string name, string tag, string folder, IStateChecker stateChecker, SingleElementSelectorStringsBuilder selectorStringsBuilder, FetchSpectrumArrayDelegate fetch, DefaultMetricUnitsChecker unitsChecker)
        {
            return new DriverAttribute(access, id, selectors, name, tag, folder, stateChecker, null)
            {
                Units = unitsChecker.Units,
                SelectorStringsBuilder = selectorStringsBuilder,
                FetchSpectrumArray = fetch,
            };
        }
    }

    public static class AttributeUtility
    {
        /// <summary>
        /// Returns the attribute with that tag, or null.
        /// </summary>
        public static IDriverAttribute GetAttributeFromTag(IEnumerable<IDriverAttribute> attributes, string tag)
        {
            return attributes.FirstOrDefault(attribute => attribute != null && attribute.Tag == tag);
        }

        internal static bool IsTrue(IDriverAttribute attribute) => attribute != null && attribute.Value as bool? == true;
    }
}
