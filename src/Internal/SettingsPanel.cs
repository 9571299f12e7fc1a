/*
 * Supplies the tag layout for this measurement's settings panels. Tier one is built from Tier1Tags
 * by turning each row of tags into strings. Tier two is a single list item whose contents come
 * from three named groups of tags. Those groups are mapped to their string names once, when the
 * type initializes. The group view models are made by a delegate that runs only when invoked, not
 * during CreateTierTwoListItems itself.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework;
using RFSigAnStrings = NationalInstruments.InstrumentFramework.RFSigAn.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.RFmx.BT.Acp.Internal
{
    /// <summary>
    /// Controls the panel that will be undocked.
    /// </summary>
    internal class SettingsPanel : IMeasurementSettingsPanelMultipleMeasurements
    {
        /// <summary>
        /// Each inner array is one row in the tier-one panel; the one offset channel mode is
        /// shown on a row of its own.
        /// </summary>
        private static readonly AttributeTag[][] Tier1Tags = new AttributeTag[][] {
                                                                             new AttributeTag[] { AttributeTag.OffsetChannelMode }};

        /// <summary>
        /// Offset settings group; OffsetChannelMode appears here as well as in tier one.
        /// </summary>
        private static readonly AttributeTag[] Tier2OffsetTags = new AttributeTag[] { 
        AttributeTag.BtAcpIntegrationBandwidth,
        AttributeTag.OffsetChannelMode,
        AttributeTag.NumberOfOffsets,
        AttributeTag.BtAcpOffsetStartFrequency,
        AttributeTag.BtAcpOffsetFrequencySpacing,
        AttributeTag.BtAcpOffsetIntegrationBandwidth,
        AttributeTag.BtAcpLowerOffsetSidebandMode,
        AttributeTag.BtAcpUpperOffsetSidebandMode,
        AttributeTag.BtAcpUpperReferenceChannelDirection,
        AttributeTag.BtAcpUpperReferenceChannelIntegrationBandwidth,
        AttributeTag.BtAcpUpperReferenceChannelInbandOffset,
        AttributeTag.BtAcpLowerReferenceChannelDirection,
        AttributeTag.BtAcpLowerReferenceChannelIntegrationBandwidth,
        AttributeTag.BtAcpLowerReferenceChannelInbandOffset};
  

        /// <summary>
        /// Averaging group, which also holds the sweep mode.
        /// </summary>
        private static readonly AttributeTag[] Tier2AveragingTags = new AttributeTag[]
            {
              AttributeTag.BtAcpSweepMode,
              AttributeTag.AveragingEnabled,
              AttributeTag.AveragingCount,
              AttributeTag.BtAcpAveragingType
            };

        private static readonly AttributeTag[] Tier2AdvancedTags = new AttributeTag[]
            {
              AttributeTag.BtAcpNumberOfSweepsToAnalyze,
              AttributeTag.BtAcpInbandAveragingResultWeighting,
              AttributeTag.BtAcpSpectrumInbandAveragingMode
            };

        /// <summary>
        /// These group names are the keys of Tier2GroupAttributesDictionary.
        /// </summary>
        private const string AveragingGroup = "Averaging";
        private const string OffsetGroup = "Offset Settings";
        private const string AdvancedGroup = "Advanced";

        /// <summary>
        /// Maps each group name to its tags as strings. The tag arrays are declared earlier in the
        /// class, so their static initializers have already run when this one executes.
        /// </summary>
        private static readonly Dictionary<string, IList<string>> Tier2GroupAttributesDictionary = new Dictionary<string, IList<string>>
        {
            {OffsetGroup, Tier2OffsetTags.Select(x => x.ToString()).ToList()
             },
            {AveragingGroup, Tier2AveragingTags.Select(x => x.ToString()).ToList()
            },
            {AdvancedGroup, Tier2AdvancedTags.Select(x => x.ToString()).ToList()}
        };

        public SettingsPanel()
        {
        }

        /// <summary>
        /// Row structure is kept: each inner tag array becomes a sequence of tag strings, passed
        /// with attributeDictionary to the builder.
        /// </summary>
        public IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            return tierOneSettingsPanelBuilder.CreateViewModelAttributesFromTags(Tier1Tags.Select(row => row.Select(column => column.ToString())), attributeDictionary);
        }

        public IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            // Captures the builder and attributeDictionary. Each run of the delegate builds the
            // grouped view models into a new list.
            ViewModelAttributeListCreatorDelegate userPortionViewModelCreator = () =>
            {
                List<IViewModelAttribute> attributeInstanceList = new List<IViewModelAttribute>();
                //Group 
                attributeInstanceList.AddRange(tierTwoSettingsPanelBuilder.CreateGroupViewModelAttributes(attributeDictionary, Tier2GroupAttributesDictionary));
                return attributeInstanceList;
            };
            // Returns exactly one list item, labelled with the ACP resource string and the
            // measurement name and carrying the delegate.
            return new IInstrumentPanelsTierTwoListItem[]
                                {InstrumentPanelsTierTwoListItemFactory.CreateInstrumentPanelsTierTwoListItem(RFSigAnStrings.ACP,
                                     Measurement.MeasurementName,
                                    userPortionViewModelCreator)};
        }
    }
}
