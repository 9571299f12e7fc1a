// Stand-in for the host program's repeated attribute collections: a count attribute says how many
// groups the collection builds.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    using System.Collections.Generic;

    public interface IRepeatedAttributesCollection
    {
        IDriverAttribute CountAttribute { get; }

        IDriverAttribute IndexAttribute { get; }

        /// <summary>
        /// Builds one group for each index from 0 to the count attribute's value less one.
        /// </summary>
        IEnumerable<IRepeatedAttributeGroup> CreateGroups();
    }

    public interface IRepeatedAttributeGroup
    {
        IEnumerable<IDriverAttribute> Attributes { get; }

        IEnumerable<IRepeatedAttributesCollection> Collections { get; }
    }
}

namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    public static class RepeatedAttributesCollectionFactory
    {
        public static IRepeatedAttributesCollection CreateRepeatedAttributesCollection(IDriverAttribute countAttribute, IDriverAttribute indexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup)
        {
            return new RepeatedAttributesCollection(countAttribute, indexAttribute, createGroup);
        }

        private sealed class RepeatedAttributesCollection : IRepeatedAttributesCollection
        {
            private readonly Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup;

            public RepeatedAttributesCollection(IDriverAttribute countAttribute, IDriverAttribute indexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup)
            {
                this.CountAttribute = countAttribute;
                this.IndexAttribute = indexAttribute;
                this.createGroup = createGroup;
            }

            public IDriverAttribute CountAttribute { get; }

            public IDriverAttribute IndexAttribute { get; }

            public IEnumerable<IRepeatedAttributeGroup> CreateGroups()
            {
                return Enumerable.Range(0, Convert.ToInt32(this.CountAttribute.Value)).Select(index => this.createGroup(this, index)).ToList();
            }
        }
    }

    public static class RepeatedAttributeGroupFactory
    {
        public static IRepeatedAttributeGroup CreateRepeatedAttributeGroup(IEnumerable<IDriverAttribute> attributes, IEnumerable<IRepeatedAttributesCollection> collections)
        {
            return new RepeatedAttributeGroup { Attributes = attributes, Collections = collections };
        }

        private sealed class RepeatedAttributeGroup : IRepeatedAttributeGroup
        {
            public IEnumerable<IDriverAttribute> Attributes { get; set; }

            public IEnumerable<IRepeatedAttributesCollection> Collections { get; set; }
        }
    }
}
