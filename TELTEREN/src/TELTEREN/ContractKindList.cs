/*
 * Gives COM clients a mutable set of contract kinds by forwarding count, add, remove and
 * membership checks to a native list. When a native list is supplied, the read-only base class is
 * given that same list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TORLAFEN.API;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ClassInterface(ClassInterfaceType.None),
    ComVisible(true), 
    Guid("1037F1D5-1E68-3D4F-B823-2007CDC924CA")]
    public class ContractKindList : ReadonlyContractKindList, IContractKindList
    {
        /// <summary>
        /// The initializer runs before either constructor body; the wrapping constructor then
        /// replaces this fresh list with init, so only the parameterless constructor keeps it.
        /// </summary>
        internal TORLAFEN.API.ContractKindList _native = new TORLAFEN.API.ContractKindList();

        public ContractKindList() { }
        public ContractKindList(TORLAFEN.API.ContractKindList init) : base(init) { _native = init; }

        public int Count { get { return _native.Count; } }

        public void Add(ContractKind contractKind) { _native.Add(contractKind); }

        public void Remove(ContractKind contractKind) { _native.Remove(contractKind); }

        public bool Has(ContractKind ContractKind) { return _native.Has(ContractKind); }

        public override string ToString() { return _native.ToString(); }
    }
}
