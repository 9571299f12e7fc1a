// Stand-in for the host program's resource strings.
namespace NationalInstruments.InstrumentFramework.RFSigAn.Resources
{
    public static class Strings
    {
        public static string AdjacentChannelPower => "Adjacent Channel Power";

        public static string ACP => "ACP";

        public static string TraceLabel => "Trace";
    }
}
