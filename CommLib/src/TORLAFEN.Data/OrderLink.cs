using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    /// <summary>
    /// Linked order: LinkedOrderID starts working when OrderID is filled
    /// </summary>
    public class OrderLink
    {
        /// <summary>
        /// Tag numbers identify fields once serialized; renumbering breaks data already written.
        /// </summary>
        [Tag(1)]
        public int OrderID;
        [Tag(2)]
        public int LinkedOrderID;
    }

    /// <summary>
    /// One-cancels-other ring: OCOOrderID is the next order of the ring
    /// </summary>
    public class OCOOrderLink
    {
        [Tag(1)]
        public int OrderID;
        [Tag(2)]
        public int OCOOrderID;
    }

    /// <summary>
    /// Links a root order to one child order through their IDs.
    /// </summary>
    public class OsmOrderLink
    {
        [Tag(1)]
        public int RootOrderID;
        [Tag(2)]
        public int ChildOrderID;
    }

    public class RoutedChildOrderLink
    {
    }
}
