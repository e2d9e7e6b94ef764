/*
 * Serializable allocation block: an order with its allocation rule and name, plus pairs that each
 * give an account, its weight and a child order ID.
 */
using System.Collections.Generic;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class AllocationPair
    {
        [Tag(1)]
        public int AccountID;
        [Tag(2)]
        public int Weight;
        [Tag(3)]
        public int ChildOrderID;
    }

    public class AllocationBlock
    {
        [Tag(1)]
        public int OrderID;
        [Tag(2)]
        public AllocationRule AllocationRule;
        [Tag(3)]
        public string Name;
        [Tag(4)]
        public List<AllocationPair> AllocationMap;
    }
}
