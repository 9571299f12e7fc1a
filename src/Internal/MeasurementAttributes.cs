/*
 * Builds the list of configurable ACP settings that Measurement.CreateAttributes returns to the
 * framework. Each entry is made through AttributeFactory with ReadWriteInput access, applied at
 * commit, and keyed to selector "BTSignal" 0. The tag strings matter beyond display: Measurement
 * finds its enabled attribute by the MeasurementEnabled tag, and lists the AveragingEnabled and
 * AveragingCount tags as its data capture configuration, so renaming a tag here breaks those
 * lookups.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// The list is rebuilt on every call, so each call returns new attribute objects, and
    /// Measurement keeps a reference only from the latest call.
    /// </summary>
    internal static class MeasurementAttributes
    {
        /// <summary>
        /// Every attribute below is filed under this one folder name, which matches the folder used
        /// by the result attributes.
        /// </summary>
        private const string MeasurementFolder = "ACP";
        public static IEnumerable<IDriverAttribute> CreateMeasurementAttributes()
        {
            List<IDriverAttribute> attributes = new List<IDriverAttribute>();
            // The enabled attribute takes its first identifier from Measurement so that the
            // factory and the measurement report the same id; Measurement.CreateAttributes later
            // finds this entry by its tag.
            attributes.Add(AttributeFactory.CreateMeasurementEnabledAttribute(
                AttributeAccess.ReadWriteInput,
                UpdateBehavior.SetAtCommit,
                Measurement.MeasurementEnabledAttributeIdentifier,
                0xb05007,
                new Dictionary<string, int>
                {
                    {"BTSignal", 0}
                },
                true,
                false,
                Measurement.MeasurementName,
                AttributeTag.MeasurementEnabled.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
               true));

            // Offset Channel Mode defaults to 0, which the value map labels "Symmetric"; the other
            // allowed value is 1, "In-band".
            attributes.Add(AttributeFactory.CreateEnumAttribute<long>(
                AttributeAccess.ReadWriteInput,
                UpdateBehavior.SetAtCommit,
                0xb05002,
                new Dictionary<string, int>
                {
                    { "BTSignal", 0 },
                },
                true,
                false,
                "Offset Channel Mode",
                AttributeTag.OffsetChannelMode.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                new Dictionary<long, string>
                {
                    { 0, "Symmetric" },
                    { 1, "In-band" },
                },
                0,
                true,
                false));

            // Number of Offsets defaults to 5 and is checked against a range of 0 to 100 with no
            // unit. It is the only input here whose visibility depends on a state checker other
            // than DefaultStateChecker.
            attributes.Add(AttributeFactory.CreateIntegerAttribute(
                AttributeAccess.ReadWriteInput,
                UpdateBehavior.SetAtCommit,
                0xb05003,
                new Dictionary<string, int>
                {
                     { "BTSignal", 0 },
                },
                true,
                false,
                "Number of Offsets",
                AttributeTag.NumberOfOffsets.ToString(),
                MeasurementFolder,
                new ACPSymmetricOffsetChannelModeEnabledStateChecker(),
                5,
                new DefaultMetricUnitsChecker(Units.None),
                new DefaultIntegerRangeChecker(0, 100),
                true));

            // Burst Synchronization Type accepts 0, 1 or 2 and defaults to 1, labelled "Preamble".
            attributes.Add(AttributeFactory.CreateEnumAttribute<long>(
                 AttributeAccess.ReadWriteInput,
                 UpdateBehavior.SetAtCommit,
                 0xb05012,
                 new Dictionary<string, int>
                 {
                     { "BTSignal", 0 },
                 },
                 true,
                 false,
                 "Burst Synchronization Type",
                 AttributeTag.BurstSynchronizationType.ToString(),
                 MeasurementFolder,
                 new DefaultStateChecker(),
                 new Dictionary<long, string>
                 {
                     { 0, "None" },
                     { 1, "Preamble" },
                     { 2, "Sync Word" },
                 },
                 1,
                 true,
                 false));

            // Averaging Enabled starts false and its tag is one of the two data capture
            // configuration tags in Measurement.
            attributes.Add(AttributeFactory.CreateBooleanEnumAttribute(
                 AttributeAccess.ReadWriteInput,
                 UpdateBehavior.SetAtCommit,
                 0xb05005,
                 new Dictionary<string, int>
                 {
                     { "BTSignal", 0 },
                 },
                 true,
                 false,
                 "Averaging Enabled",
                 AttributeTag.AveragingEnabled.ToString(),
                 MeasurementFolder,
                 new DefaultStateChecker(),
                 false,
                 true));

            // Averaging Count defaults to 10 and its range starts at 1, so a count of 0 or any
            // negative count falls outside the checked range.
            attributes.Add(AttributeFactory.CreateIntegerAttribute(
                 AttributeAccess.ReadWriteInput,
                 UpdateBehavior.SetAtCommit,
                 0xb05006,
                 new Dictionary<string, int>
                 {
                     { "BTSignal", 0 },
                 },
                 true,
                 false,
                 "Averaging Count",
                 AttributeTag.AveragingCount.ToString(),
                 MeasurementFolder,
                 new DefaultStateChecker(),
                 10,
                 new DefaultMetricUnitsChecker(Units.None),
                 new DefaultIntegerRangeChecker(1, int.MaxValue),
                 true));

            attributes.Add(AttributeFactory.CreateBooleanAttribute(
                 AttributeAccess.ReadWriteInput,
                 UpdateBehavior.SetAtCommit,
                 0xb05007,
                 new Dictionary<string, int>
                 {
                     { "BTSignal", 0 },
                 },
                 true,
                 false,
                 "All Traces Enabled",
                 AttributeTag.AllTracesEnabled.ToString(),
                 MeasurementFolder,
                 new DefaultStateChecker(),
                 true,
                 true));

            // Entries are returned in the order they were added.
            return attributes;
       }
   }
}
