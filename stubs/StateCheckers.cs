// Stand-in for the host program's state checkers, which tell from the host's attributes whether an
// attribute is enabled and visible.
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Always enabled and visible.
    /// </summary>
    public sealed class DefaultStateChecker : IStateChecker
    {
        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => true;

        public bool IsVisible(IEnumerable<IDriverAttribute> attributes) => true;
    }

    /// <summary>
    /// Visible while the boolean attribute with the given tag is true.
    /// </summary>
    public sealed class MeasurementResultStateChecker : IStateChecker
    {
        private readonly string tag;

        public MeasurementResultStateChecker(string tag)
        {
            this.tag = tag;
        }

        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => true;

        public bool IsVisible(IEnumerable<IDriverAttribute> attributes) => AttributeUtility.IsTrue(AttributeUtility.GetAttributeFromTag(attributes, this.tag));
    }

    /// <summary>
    /// Visible while all of its checkers are.
    /// </summary>
    public sealed class VisibilityStateChecker : IStateChecker
    {
        private readonly IStateChecker[] checkers;

        public VisibilityStateChecker(IStateChecker[] checkers)
        {
            this.checkers = checkers;
        }

        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => true;

        public bool IsVisible(IEnumerable<IDriverAttribute> attributes) => this.checkers.All(checker => checker.IsVisible(attributes));
    }

    /// <summary>
    /// Enabled and visible while both the measurement and its traces are enabled.
    /// </summary>
    public sealed class MeasurementTraceStateChecker : IStateChecker
    {
        private readonly string enabledTag;
        private readonly string traceEnabledTag;

        public MeasurementTraceStateChecker(string enabledTag, string traceEnabledTag)
        {
            this.enabledTag = enabledTag;
            this.traceEnabledTag = traceEnabledTag;
        }

        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes) => this.IsVisible(attributes);

        public bool IsVisible(IEnumerable<IDriverAttribute> attributes)
        {
            return AttributeUtility.IsTrue(AttributeUtility.GetAttributeFromTag(attributes, this.enabledTag))
                && AttributeUtility.IsTrue(AttributeUtility.GetAttributeFromTag(attributes, this.traceEnabledTag));
        }
    }
}
