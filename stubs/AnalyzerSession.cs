// Stand-in for the signal analyzer: a session that holds values by selector string and key. It
// returns only what was committed to it or loaded from a readings file.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    public sealed class AnalyzerSession
    {
        private readonly Dictionary<string, string[]> values = new Dictionary<string, string[]>();

        /// <summary>
        /// The attribute's id in hex, e.g. 0xb0500b, or its tag where the id is 0.
        /// </summary>
        public static string KeyOf(IDriverAttribute attribute) => attribute.Id == 0 ? attribute.Tag : "0x" + attribute.Id.ToString("x", CultureInfo.InvariantCulture);

        /// <summary>
        /// Writes each writable setting's value.
        /// </summary>
        public void Commit(IEnumerable<IDriverAttribute> settings)
        {
            foreach (var setting in settings.Where(setting => setting.Access == AttributeAccess.ReadWriteInput))
            {
                this.values[setting.SelectorString + " " + KeyOf(setting)] = new[] { Convert.ToString(setting.Value, CultureInfo.InvariantCulture) };
            }
        }

        /// <summary>
        /// Reads a readings file: one "SELECTOR KEY VALUE [VALUE ...]" a line, '#' for comments.
        /// </summary>
        public void Load(string path)
        {
            int number = 0;
            foreach (var line in File.ReadLines(path))
            {
                number++;
                var fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0 || fields[0].StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                if (fields.Length < 3)
                {
                    throw new FormatException(path + ":" + number + ": expected SELECTOR KEY VALUE [VALUE ...]");
                }

                this.values[fields[0] + " " + fields[1]] = fields.Skip(2).ToArray();
            }
        }

        /// <summary>
        /// Fills each read-only attribute that the session holds a value for.
        /// </summary>
        public void Read(IEnumerable<IDriverAttribute> attributes)
        {
            foreach (var attribute in attributes.Where(attribute => attribute.Access != AttributeAccess.ReadWriteInput))
            {
                string[] held;
                if (this.values.TryGetValue(attribute.SelectorString + " " + KeyOf(attribute), out held))
                {
                    attribute.SetValue(held[0]);
                }
            }
        }

        /// <summary>
        /// Returns the values held at the selector string and key, or none.
        /// </summary>
        public float[] Fetch(string selectorString, string key)
        {
            string[] held;
            return this.values.TryGetValue(selectorString + " " + key, out held) ? held.Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray() : new float[0];
        }
    }
}
