/*
 * Loads the plug-in assembly by name, picks the type whose export attribute names mode BT and uses
 * it as the measurement factory. The program then builds a measurement from two read-only mode
 * attributes and applies each Tag=Value argument to the measurement's settings. The combined list
 * of mode attributes and settings is the one every state check, panel row and trace sees, so
 * values set or read into those objects show up everywhere. ShowResults commits the settings to a
 * new session, loads the optional readings file, reads the values back, and prints results,
 * per-offset groups and traces.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Example
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using NationalInstruments.InstrumentFramework.RFmx.Mode;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Does the host program's part: loads the ACP measurement of mode BT, applies the settings
    /// given as Tag=Value, shows the settings panel, and reads the results and the trace back from
    /// the analyzer stand-in.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Runs the example.
        /// </summary>
        /// <param name="args">An optional readings file and any number of Tag=Value settings.</param>
        /// <returns>0, or 1 when the readings cannot be used.</returns>
        private static int Main(string[] args)
        {
            // Failures here, in the type lookup and in the panel cast are not caught, so they end
            // the program instead of returning 1.
            Assembly plugIn = Assembly.Load("NationalInstruments.InstrumentFramework.RFmx.BT.Acp");
            // The null-conditional makes types without the attribute compare as null and be
            // skipped. First throws when no type exports mode BT.
            Type factoryType = plugIn.GetTypes().First(type => type.GetCustomAttribute<ExportMeasurementFactoryAttribute>()?.Mode == "BT");
            ExportMeasurementFactoryAttribute export = factoryType.GetCustomAttribute<ExportMeasurementFactoryAttribute>();
            var factory = (IMeasurementFactory)Activator.CreateInstance(factoryType);
            // The :x format prints the identifier in lowercase hex, so 255 would show as 0xff.
            Console.WriteLine($"Factory for {export.Mode}: {export.MeasurementName}, measurement {factory.MeasurementName}, enabled attribute 0x{factory.MeasurementEnabledAttributeIdentifier:x}");
            // Both attributes have id 0 and the selector BTSignal0, so a session addresses them by
            // tag, for example "BTSignal0 BtAcpStartFrequency".
            IDriverAttribute[] modeAttributes = { CreateModeAttribute("Start Frequency", AttributeTag.BtAcpStartFrequency), CreateModeAttribute("Frequency Resolution", AttributeTag.BtAcpFrequencyResolution) };
            IMeasurement measurement = factory.CreateMeasurement(modeAttributes, null, null);
            IMeasurementResultsFormatter formatter = measurement.CreateResultsFormatter();

            // Only these settings can be changed from the command line; the lookup below does not
            // search the mode attributes.
            List<IDriverAttribute> settings = measurement.CreateAttributes().ToList();
            // Concat keeps the same attribute objects, so later changes to settings or mode
            // attributes are seen through this list.
            List<IDriverAttribute> attributes = modeAttributes.Concat(settings).ToList();
            // Arguments without '=' are not settings; the first of them is taken as the readings
            // path and the rest are ignored.
            foreach (string argument in args.Where(argument => argument.Contains('=')))
            {
                // A count of 2 keeps any later '=' in the value, so "A=B=C" sets tag A to "B=C".
                // An empty tag from "=5" matches no setting and is refused.
                string[] parts = argument.Split('=', 2);
                try
                {
                    // An unknown tag is turned into an ArgumentException so it is reported the
                    // same way as a value the setting rejects. A refused argument leaves the
                    // earlier value in place, and a later argument for the same tag wins.
                    IDriverAttribute setting = AttributeUtility.GetAttributeFromTag(settings, parts[0]) ?? throw new ArgumentException("no setting is tagged " + parts[0]);
                    setting.SetValue(parts[1]);
                }
                catch (ArgumentException exception)
                {
                    Console.WriteLine($"Refused {argument}: {exception.Message}");
                }
            }

            Console.WriteLine($"Settings of {measurement.Name} ({measurement.ShortName}):");
            settings.ForEach(setting => Console.WriteLine($"  {formatter.Format(setting)} ({State(setting, attributes)})"));

            var panel = (IMeasurementSettingsPanelMultipleMeasurements)measurement.SettingsPanel;
            var builder = new SettingsPanelBuilder();
            // ToDictionary throws on two settings with the same tag, and this is outside the try.
            Dictionary<string, IDriverAttribute> dictionary = settings.ToDictionary(setting => setting.Tag);
            var collectionDictionary = new Dictionary<string, IRepeatedAttributesCollection>();
            Console.WriteLine("Tier one:");
            foreach (IViewModelAttribute viewModel in panel.CreateTier1ViewModelAttributes(builder, dictionary, collectionDictionary))
            {
                Console.WriteLine($"  row {viewModel.Row}: {viewModel.Attribute.Name} ({State(viewModel.Attribute, attributes)})");
            }

            foreach (IInstrumentPanelsTierTwoListItem item in panel.CreateTierTwoListItems(builder, dictionary, collectionDictionary))
            {
                Console.WriteLine($"Tier two: {item.Label} for {item.MeasurementName}");
                // GroupBy keeps groups in the order their first member appears.
                foreach (IGrouping<string, IViewModelAttribute> group in item.CreateViewModelAttributes().GroupBy(viewModel => viewModel.Group))
                {
                    Console.WriteLine($"  {group.Key}: " + string.Join(", ", group.Select(viewModel => $"{viewModel.Attribute.Name} ({State(viewModel.Attribute, attributes)})")));
                }
            }

            // Only these three exception types from reading give exit code 1. Anything else
            // propagates.
            try
            {
                // FirstOrDefault gives null when no readings path was given, so only committed
                // values can be read.
                ShowResults(measurement, formatter, modeAttributes, settings, attributes, args.FirstOrDefault(argument => !argument.Contains('=')));
                return 0;
            }
            catch (Exception exception) when (exception is ArgumentException || exception is FormatException || exception is IOException)
            {
                Console.WriteLine("Readings refused: " + exception.Message);
                return 1;
            }
        }

        /// <summary>
        /// Commits the settings, loads the readings, and shows the visible results, the per-offset
        /// results and the traces.
        /// </summary>
        private static void ShowResults(IMeasurement measurement, IMeasurementResultsFormatter formatter, IDriverAttribute[] modeAttributes, List<IDriverAttribute> settings, List<IDriverAttribute> attributes, string readings)
        {
            var session = new AnalyzerSession();
            // Commit stores only writable settings and Read fills only the others, so reading
            // never overwrites a setting. Load runs after Commit, so a file line with a committed
            // key replaces that value.
            session.Commit(settings);
            if (readings != null)
            {
                session.Load(readings);
            }

            // Values are read into the objects that attributes also holds, so state checks and
            // CreateTraces see them.
            session.Read(modeAttributes);
            List<IDriverAttribute> results = measurement.CreateResults().ToList();
            // An attribute keeps its default when the session holds nothing under its selector and
            // key. A held value the attribute does not take throws ArgumentException, which gives
            // exit code 1.
            session.Read(results);
            Console.WriteLine("Results:");
            foreach (IDriverAttribute result in results.Where(result => result.StateChecker.IsVisible(attributes)))
            {
                Console.WriteLine($"  {formatter.Format(result)}" + (measurement.PrimaryResultsAttributes.Contains(result) ? " (primary)" : string.Empty));
            }

            List<IRepeatedAttributesCollection> collections = measurement.CreateResultCollections().ToList();
            foreach (IRepeatedAttributesCollection collection in collections.Where(collection => collection.CountAttribute.StateChecker.IsVisible(attributes)))
            {
                // The count is read before CreateGroups because that method builds one group per
                // index below the count's value. A count of 3 gives groups 0, 1 and 2.
                session.Read(new[] { collection.CountAttribute });
                Console.WriteLine($"  {formatter.Format(collection.CountAttribute)}");
                foreach (IRepeatedAttributeGroup group in collection.CreateGroups())
                {
                    session.Read(group.Attributes);
                    Console.WriteLine("    " + string.Join("; ", group.Attributes.Where(result => result.StateChecker.IsVisible(attributes)).Select(formatter.Format)));
                }
            }

            Console.WriteLine("Data capture tags: " + string.Join(", ", measurement.GetDataCaptureConfigurationAttributesTag()));
            // The collections passed here are the same objects whose counts were just read.
            foreach (ITrace trace in measurement.CreateTraces(attributes, collections, null))
            {
                Console.WriteLine($"Trace {trace.Label} ({trace.LexiconName}): " + (trace.IsAvailable ? "available" : "unavailable"));
                // An unavailable trace is not fetched, and its empty list prints no lines.
                IList<(double Frequency, float Value)[]> traces = trace.IsAvailable ? trace.Fetch(session) : new List<(double Frequency, float Value)[]>();
                for (int index = 0; index < traces.Count; index++)
                {
                    (double Frequency, float Value)[] points = traces[index];
                    // Entry 0 is labelled as the spectrum and later entries as absolute power by
                    // index. The range is printed only for non-empty arrays, because points[^1]
                    // would throw on an empty one.
                    Console.WriteLine($"  {(index == 0 ? "spectrum" : "absolute power " + index)}: {points.Length} points" + (points.Length == 0 ? string.Empty : $", {points[0].Frequency} Hz: {points[0].Value} dBm to {points[^1].Frequency} Hz: {points[^1].Value} dBm"));
                }
            }
        }

        /// <summary>
        /// Creates one of the mode's attributes that the analyzer reports, addressed by its tag.
        /// </summary>
        private static IDriverAttribute CreateModeAttribute(string name, AttributeTag tag)
        {
            // The default NaN stays when nothing is read. The range from 0 to infinity makes a
            // negative reading be rejected when it is set.
            return AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.CoerceNone, 0, new Dictionary<string, int> { { "BTSignal", 0 } }, true, true, name, tag.ToString(), "Mode", new DefaultStateChecker(), double.NaN, new DefaultMetricUnitsChecker(Units.Frequency), new DefaultDoubleRangeChecker(0, double.PositiveInfinity), 6, DoubleFormattingMode.CompactDecimalString, true);
        }

        /// <summary>
        /// Tells whether an attribute is enabled.
        /// </summary>
        private static string State(IDriverAttribute attribute, List<IDriverAttribute> attributes)
        {
            // Only IsEnabled is used here. Visibility is checked separately where results are
            // printed.
            return attribute.StateChecker.IsEnabled(attributes) ? "enabled" : "disabled";
        }
    }
}
