/*
 * Serializable allocation-block order records: a root with its allocation rule and name, and
 * weighted children linked to the root by ID.
 */
#pragma warning disable 1591
using System.Xml.Serialization;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class RootABOrder : IDEntity
    {
        [Tag(2)]
        public AllocationRule Rule;
        [Tag(3)]
        public string Name;
    }

    public class ChildABOrder : IDChildEntity
    {
        [Tag(2)]
        public int Weight;
        [Tag(3)]
        public int RootABOrderID;

        public ChildABOrder()
        {
        }

        /// <summary>
        /// Takes its own ID from the child order and its parent key from the root order, so
        /// children group under RootABOrderID.
        /// </summary>
        public ChildABOrder(Order RootOrder, Order ChildOrder, int Weight)
        {
            ID = ChildOrder.ID;
            RootABOrderID = RootOrder.ID;
            this.Weight = Weight;
        }

        public override int ParentKey { get { return RootABOrderID; } }
    }
}
