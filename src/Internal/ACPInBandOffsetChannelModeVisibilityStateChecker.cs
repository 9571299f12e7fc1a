namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    using System;
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

    /// <summary>
    /// Shows a result only while Offset Channel Mode is In-band. The result is always enabled.
    /// </summary>
    internal sealed class ACPInBandOffsetChannelModeVisibilityStateChecker : IStateChecker
    {
        /// <summary>
        /// The Offset Channel Mode value of In-band, as MeasurementAttributes lists it.
        /// </summary>
        private const long InBandMode = 1;
        private static readonly string OffsetChannelModeTag = AttributeTag.OffsetChannelMode.ToString();

        /// <summary>
        /// Gets whether the result is enabled, which it always is.
        /// </summary>
        /// <param name="attributes">The host's attributes.</param>
        /// <returns>Always true.</returns>
        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes)
        {
            return true;
        }

        /// <summary>
        /// Gets whether Offset Channel Mode is In-band.
        /// </summary>
        /// <param name="attributes">The host's attributes.</param>
        /// <returns>True while Offset Channel Mode is In-band.</returns>
        public bool IsVisible(IEnumerable<IDriverAttribute> attributes)
        {
            IDriverAttribute offsetChannelMode = AttributeUtility.GetAttributeFromTag(attributes, OffsetChannelModeTag);
            return offsetChannelMode != null && Convert.ToInt64(offsetChannelMode.Value) == InBandMode;
        }
    }
}
