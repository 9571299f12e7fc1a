// Stand-in for the host program's settings panel: the panel interfaces, the builders that the host
// hands the panel, and the tier-two list item.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    using System.Collections.Generic;
    using System.Linq;

    public delegate IEnumerable<IViewModelAttribute> ViewModelAttributeListCreatorDelegate();

    /// <summary>
    /// A measurement's settings panel.
    /// </summary>
    public interface IMeasurementSettingsPanel
    {
    }

    public interface IMeasurementSettingsPanelMultipleMeasurements : IMeasurementSettingsPanel
    {
        IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);

        IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);
    }

    /// <summary>
    /// One control of the panel: an attribute in a tier-one row or a tier-two group.
    /// </summary>
    public interface IViewModelAttribute
    {
        IDriverAttribute Attribute { get; }

        int Row { get; }

        string Group { get; }
    }

    public interface ITierOneSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> rows, Dictionary<string, IDriverAttribute> attributeDictionary);
    }

    public interface ITierTwoSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IList<string>> groups);
    }

    public interface IInstrumentPanelsTierTwoListItem
    {
        string Label { get; }

        string MeasurementName { get; }

        IEnumerable<IViewModelAttribute> CreateViewModelAttributes();
    }

    /// <summary>
    /// Builds one view model for each tag found in the dictionary, in the given order; tags not
    /// found are left out.
    /// </summary>
    public sealed class SettingsPanelBuilder : ITierOneSettingsPanelBuilder, ITierTwoSettingsPanelBuilder
    {
        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> rows, Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            return rows.SelectMany((tags, row) => Create(tags, attributeDictionary, row, null)).ToList();
        }

        public IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IList<string>> groups)
        {
            return groups.SelectMany(group => Create(group.Value, attributeDictionary, 0, group.Key)).ToList();
        }

        private static IEnumerable<IViewModelAttribute> Create(IEnumerable<string> tags, Dictionary<string, IDriverAttribute> attributeDictionary, int row, string group)
        {
            return tags.Where(attributeDictionary.ContainsKey).Select(tag => new ViewModelAttribute { Attribute = attributeDictionary[tag], Row = row, Group = group });
        }

        private sealed class ViewModelAttribute : IViewModelAttribute
        {
            public IDriverAttribute Attribute { get; set; }

            public int Row { get; set; }

            public string Group { get; set; }
        }
    }

    public static class InstrumentPanelsTierTwoListItemFactory
    {
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoListItem(string label, string measurementName, ViewModelAttributeListCreatorDelegate createViewModelAttributes)
        {
            return new InstrumentPanelsTierTwoListItem { Label = label, MeasurementName = measurementName, Creator = createViewModelAttributes };
        }

        private sealed class InstrumentPanelsTierTwoListItem : IInstrumentPanelsTierTwoListItem
        {
            public string Label { get; set; }

            public string MeasurementName { get; set; }

            public ViewModelAttributeListCreatorDelegate Creator { get; set; }

            public IEnumerable<IViewModelAttribute> CreateViewModelAttributes() => this.Creator();
        }
    }
}
