/*
 * Builds the read-only result attributes for ACP offsets as one repeated collection.
 * CreateResultsCollections pairs a count attribute and an index attribute with
 * CreateOffsetResultsInstance, which is the factory for per-offset groups. Each offset index gets
 * its own group of seven attributes from CreateOffsetResults. Every attribute sits in the folder
 * named by OffsetFolder and is gated by a MeasurementResultStateChecker keyed on
 * MeasurementEnabledTag. The two margin attributes add a second checker on top of that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework;

namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    /// <summary>
    /// This class encapsulates the creation of the collection of measured results. Through this collection the user
    /// can view the results.
    /// </summary>
    internal static class MeasurementResultsCollections
    {
        /// <summary>
        /// Folder name shared by every attribute built here, so the count, the index and the
        /// per-offset results are grouped under one folder.
        /// </summary>
        private const string OffsetFolder = "Offset";

          /// <summary>
          /// Returns a list holding exactly one repeated collection. Its count attribute defaults
          /// to 5 and is range-checked to 0 through 100. Its index attribute offers labels only for
          /// 0 through 4 and defaults to 0. The delegate passed last is handed to the collection
          /// factory to build each offset's group.
          /// </summary>
          public static IEnumerable<IRepeatedAttributesCollection> CreateResultsCollections()
        {
            List<IRepeatedAttributesCollection> collection = new List<IRepeatedAttributesCollection>();
            // The count is read with only the BTSignal selector, whereas the index carries both
            // the BTSignal and BTResult selectors; both attributes are read-only.
            collection.Add(RepeatedAttributesCollectionFactory.CreateRepeatedAttributesCollection(
                AttributeFactory.CreateIntegerCoercibleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0xb05003, new Dictionary<string, int>() { { "BTSignal", 0 } }, true, true, "Number of Offsets", AttributeTag.BtAcpNumberOfOffsets.ToString(), OffsetFolder, new MeasurementResultStateChecker(MeasurementEnabledTag), 5L, new DefaultMetricUnitsChecker(Units.Unitless), new Range(0, 100), true),
                AttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadOnly, UpdateBehavior.CoerceManually, 0, new Dictionary<string, int> { { "BTSignal", 0 }, { "BTResult", 0 } }, false, true, "Offset Index",
                AttributeTag.BtAcpOffsetIndex.ToString(), OffsetFolder, new MeasurementResultStateChecker(MeasurementEnabledTag), new Dictionary<long, string>()
                { 
                     {0, "0"},
                     {1, "1"},
                     {2, "2"},
                     {3, "3"},
                     {4, "4"},
                }, 
                0L, true, false), CreateOffsetResultsInstance
                ));

            return collection;
        }

        /// <summary>
        /// Builds the attribute group for one offset, where index chooses which offset the seven
        /// result attributes read.
        /// </summary>
        public static IRepeatedAttributeGroup CreateOffsetResultsInstance(IRepeatedAttributesCollection parent, int index)
        {
            List<IDriverAttribute> attributes = CreateOffsetResults(index);
            // Capacity zero, because an offset group has no child collections.
            List<IRepeatedAttributesCollection> collections = new List<IRepeatedAttributesCollection>(0);
            return RepeatedAttributeGroupFactory.CreateRepeatedAttributeGroup(attributes, collections);
        }

        /// <summary>
        /// Each attribute embeds index in its selector dictionary. For index 2, the frequency reads
        /// BToffset 2, and the power and margin values read BToffsetResult 2. Every value defaults
        /// to NaN.
        /// </summary>
        private static List<IDriverAttribute> CreateOffsetResults(int index)
        {
            
            List<IDriverAttribute> attributes = new List<IDriverAttribute>();
            // Offset frequency uses the BToffset selector rather than BTResult and BToffsetResult.
            // It is limited to 0 through 1e8 in frequency units and formatted as a compact decimal
            // string.
            attributes.Add(AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0xb05004, new Dictionary<string, int> { { "BTSignal", 0 }, { "BToffset", index } }, true, true, "Offset Frequency", AttributeTag.BtAcpOffsetFrequency.ToString()
                , OffsetFolder, new MeasurementResultStateChecker(MeasurementEnabledTag), double.NaN, new DefaultMetricUnitsChecker(Units.Frequency), new DefaultDoubleRangeChecker(0, 1e8), 3, DoubleFormattingMode.CompactDecimalString, true));

            // Absolute powers use Units.Power, while the relative powers and margins use
            // Units.TimeDomainPower. All power values accept any double, including infinities, and
            // use a logarithmic units formatter.
            attributes.Add(AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0xb0500c, new Dictionary<string, int> { { "BTSignal", 0 }, { "BTResult", 0 }, { "BToffsetResult", index } }, true, true, "Lower Offset Absolute Power", 
                AttributeTag.BtAcpLowerOffsetAbsolutePower.ToString(), OffsetFolder, new MeasurementResultStateChecker(MeasurementEnabledTag), double.NaN,
                new DefaultMetricUnitsChecker(Units.Power), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new LogUnitsFormatter(), true));

            attributes.Add(AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0xb0500d, new Dictionary<string, int> { { "BTSignal", 0 }, { "BTResult", 0 }, { "BToffsetResult", index } }, true, true, "Lower Offset Relative Power",
                AttributeTag.BtAcpLowerOffsetRelativePower.ToString(), OffsetFolder, new MeasurementResultStateChecker(MeasurementEnabledTag), double.NaN,
                new DefaultMetricUnitsChecker(Units.TimeDomainPower), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new LogUnitsFormatter(), true));

            // Margins wrap the measurement-enabled checker and
            // ACPInBandOffsetChannelModeVisibilityStateChecker in one VisibilityStateChecker, so
            // their visibility also depends on that second checker.
            attributes.Add(AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0xb0500e, new Dictionary<string, int> { { "BTSignal", 0 }, { "BTResult", 0 }, { "BToffsetResult", index } }, true, true, "Lower Offset Margin", 
                AttributeTag.BtAcpLowerOffsetMargin.ToString(), OffsetFolder,
                new VisibilityStateChecker(new IStateChecker[] { new MeasurementResultStateChecker(MeasurementEnabledTag), new ACPInBandOffsetChannelModeVisibilityStateChecker() }), double.NaN,
                new DefaultMetricUnitsChecker(Units.TimeDomainPower), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new LogUnitsFormatter(), true));

            // Upper-side attributes mirror the lower-side ones, each with its own ID and tag.
            attributes.Add(AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0xb0500f, new Dictionary<string, int> { { "BTSignal", 0 }, { "BTResult", 0 }, { "BToffsetResult", index } }, true, true, "Upper Offset Absolute Power",
                AttributeTag.BtAcpUpperOffsetAbsolutePower.ToString(), OffsetFolder, new MeasurementResultStateChecker(MeasurementEnabledTag), double.NaN,
                new DefaultMetricUnitsChecker(Units.Power), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new LogUnitsFormatter(), true));

            attributes.Add(AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0xb05010, new Dictionary<string, int> { { "BTSignal", 0 }, { "BTResult", 0 }, { "BToffsetResult", index } }, true, true, "Upper Offset Relative Power",
                AttributeTag.BtAcpUpperOffsetRelativePower.ToString(), OffsetFolder, new MeasurementResultStateChecker(MeasurementEnabledTag), double.NaN,
                new DefaultMetricUnitsChecker(Units.TimeDomainPower), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new LogUnitsFormatter(), true));

            attributes.Add(AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0xb05011, new Dictionary<string, int> { { "BTSignal", 0 }, { "BTResult", 0 }, { "BToffsetResult", index } }, true, true, "Upper Offset Margin", 
                AttributeTag.BtAcpUpperOffsetMargin.ToString(), OffsetFolder,
                new VisibilityStateChecker(new IStateChecker[] { new MeasurementResultStateChecker(MeasurementEnabledTag), new ACPInBandOffsetChannelModeVisibilityStateChecker() }), double.NaN,
                new DefaultMetricUnitsChecker(Units.TimeDomainPower), new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity), new LogUnitsFormatter(), true));
            // Order in the list is frequency first, then lower absolute, relative and margin, then
            // the same three for the upper side.
            return attributes;
        }

        /// <summary>
        /// String form of the measurement-enabled tag, handed to every result state checker in this
        /// file. As a static readonly field it is set before any of these static methods runs.
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.MeasurementEnabled.ToString();
    }
}
