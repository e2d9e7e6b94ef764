/*
 * Serializable bundle of contract IDs together with full Contract and BaseContract records.
 */
#pragma warning disable 1591
using System.Collections.Generic;

using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class IndexInfo
    {
        [Tag(1)]
        public List<int> ContractIDs;

        [Tag(2)]
        public List<Contract> Contracts;

        [Tag(3)]
        public List<BaseContract> BaseContracts;
    }
}
