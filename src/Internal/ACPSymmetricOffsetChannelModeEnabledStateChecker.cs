namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    using System;
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

    /// <summary>
    /// Enables a setting only while Offset Channel Mode is Symmetric. The setting is always visible.
    /// </summary>
    internal sealed class ACPSymmetricOffsetChannelModeEnabledStateChecker : IStateChecker
    {
        /// <summary>
        /// The Offset Channel Mode value of Symmetric, as MeasurementAttributes lists it.
        /// </summary>
        private const long SymmetricMode = 0;
        private static readonly string OffsetChannelModeTag = AttributeTag.OffsetChannelMode.ToString();

        /// <summary>
        /// Gets whether Offset Channel Mode is Symmetric.
        /// </summary>
        /// <param name="attributes">The host's attributes.</param>
        /// <returns>True while Offset Channel Mode is Symmetric.</returns>
        public bool IsEnabled(IEnumerable<IDriverAttribute> attributes)
        {
            IDriverAttribute offsetChannelMode = AttributeUtility.GetAttributeFromTag(attributes, OffsetChannelModeTag);
            return offsetChannelMode != null && Convert.ToInt64(offsetChannelMode.Value) == SymmetricMode;
        }

        /// <summary>
        /// Gets whether the setting is visible, which it always is.
        /// </summary>
        /// <param name="attributes">The host's attributes.</param>
        /// <returns>Always true.</returns>
        public bool IsVisible(IEnumerable<IDriverAttribute> attributes)
        {
            return true;
        }
    }
}
