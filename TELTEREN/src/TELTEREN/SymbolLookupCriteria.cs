/*
 * Lets COM and .NET callers build symbol lookup criteria over a native TORLAFEN criteria object.
 * Unlike the read-only wrappers, it can be created empty and filled in through setters that write
 * straight to the native object. Object-valued criteria (exchange, contract group, parent and base
 * contracts) are stored as the native object held inside the passed wrapper and re-wrapped on each
 * read rather than kept. Passing null clears them.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20074DCAC893")]
    public class SymbolLookupCriteria : ISymbolLookupCriteria
    {
        internal TORLAFEN.API.SymbolLookupCriteria _native;

        /// <summary>
        /// Public so COM clients can create criteria directly; it starts from a new native criteria
        /// object.
        /// </summary>
        public SymbolLookupCriteria()
        {
            _native = new TORLAFEN.API.SymbolLookupCriteria();
        }

        public SymbolLookupCriteria(TORLAFEN.API.SymbolLookupCriteria init)
        {
            _native = init;
        }

        public int ID
        {
            get { return _native.ID; }
        }

        public string SearchText
        {
            get { return _native.SearchText; }
            // The value passes through Converter.CheckNull before being stored, unlike the numeric
            // and enum setters, which store values as given.
            set { _native.SearchText = Converter.CheckNull(value); }
        }

        /// <summary>
        /// Read-only here: no setter exists, so the list object itself cannot be swapped through
        /// this wrapper.
        /// </summary>
        public IContractKindList ContractKinds
        {
            get
            {
                return Converter.Intf<IContractKindList, TORLAFEN.API.ContractKindList>(_native.ContractKinds, delegate (TORLAFEN.API.ContractKindList ContractKindList)
                {
                    return new ContractKindList(ContractKindList);
                });
            }
        }

        public int MaxRecords
        {
            get { return _native.MaxRecords; }
            set { _native.MaxRecords = value; }
        }

        public SymbolLookupMode Mode
        {
            get { return _native.Mode; }
            set { _native.Mode = value; }
        }

        public IExchange Exchange
        {
            get
            {
                return Converter.Intf<IExchange, TORLAFEN.API.Exchange>(_native.Exchange, delegate (TORLAFEN.API.Exchange Exchange)
                {
                    return new Exchange(Exchange);
                });
            }
            set
            {
                // Casts to the concrete Exchange to store its native object, so an IExchange from
                // another class throws InvalidCastException. Null is tested first because reading
                // _native on a null reference would throw, and it clears the native exchange
                // instead.
                if (value != null) _native.Exchange = ((Exchange)value)._native;
                else _native.Exchange = null;
            }
        }

        public IContractGroup ContractGroup
        {
            get
            {
                return Converter.Intf<IContractGroup, TORLAFEN.API.ContractGroup>(_native.ContractGroup, delegate (TORLAFEN.API.ContractGroup ContractGroup)
                {
                    return new ContractGroup(ContractGroup);
                });
            }
            set
            {
                // Same unwrap rule as Exchange: only this assembly's ContractGroup is accepted,
                // and null resets the native group.
                if (value != null) _native.ContractGroup = ((ContractGroup)value)._native;
                else _native.ContractGroup = null;
            }
        }

        public ContractType ContractType
        {
            get { return _native.ContractType; }
            set { _native.ContractType = value; }
        }

        public bool ByBaseContractsOnly
        {
            get { return _native.ByBaseContractsOnly; }
            set { _native.ByBaseContractsOnly = value; }
        }

        public bool OptionsRequired
        {
            get { return _native.OptionsRequired; }
            set { _native.OptionsRequired = value; }
        }

        public SymbolLookupCriteriaOptionType OptionType
        {
            get { return _native.OptionType; }
            set { _native.OptionType = value; }
        }

        public IContract ParentContract
        {
            get
            {
                return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.ParentContract, delegate (TORLAFEN.API.Contract Contract)
                {
                    return new Contract(Contract);
                });
            }
            set
            {
                // The parent contract follows the same rule; a Contract wrapper is unwrapped to
                // its native contract.
                if (value != null) _native.ParentContract = ((Contract)value)._native;
                else _native.ParentContract = null;
            }
        }

        public IBaseContract BaseContract
        {
            get
            {
                return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native.BaseContract, delegate (TORLAFEN.API.BaseContract BaseContract)
                {
                    return new BaseContract(BaseContract);
                });
            }
            set
            {
                // Requires the concrete BaseContract class; null clears the native base contract.
                if (value != null) _native.BaseContract = ((BaseContract)value)._native;
                else _native.BaseContract = null;
            }
        }

        public CompoundType CompoundType
        {
            get { return _native.CompoundType; }
            set { _native.CompoundType = value; }
        }

        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
