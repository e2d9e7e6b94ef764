/*
 * Sends contract requests to the server and applies the ContractResponse that answers them. The
 * requests cover contract lists, symbol lookups, quote details, index components and forward
 * creation. Symbol lookups are paired with the caller's criteria object through the lookups
 * dictionary, keyed by request ID. Other answers are matched by the contract or base contract ID
 * they carry, and forward creation by the request ID echoed back. In each section of
 * ProcessContracts, base contracts are merged before contracts are added, and an event follows.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
    public partial class TORLAFENClient
    {
        /// <summary>
        /// Pending symbol lookups by request ID. SymbolLookup fills it and ProcessContracts empties
        /// it. Both sides lock it.
        /// </summary>
        readonly Dictionary<int, SymbolLookupCriteria> lookups = new Dictionary<int, SymbolLookupCriteria>();

        #region Requests
        /// <summary>
        /// Asks for the contracts of a base contract: OnContractsChanged(bc) when they arrive.
        /// </summary>
        public void RequestContracts(BaseContract bc)
        {
            Send(new ClientRequest { Contracts = new ContractRequest { BaseContractID = bc.ID } });
        }

        /// <summary>
        /// Looks up contracts by the criteria: OnSymbolLookupReceived(criteria, contracts), with an empty list when none match.
        /// </summary>
        public void SymbolLookup(SymbolLookupCriteria criteria)
        {
            lock (lookups)
            {
                // The ID is assigned and the criteria stored before the request is sent, so a
                // response that arrives quickly still finds its criteria.
                criteria.Entity.ID = NextRequestID();
                lookups[criteria.ID] = criteria;
            }
            Send(new ClientRequest { Contracts = new ContractRequest { SymbolLookup = criteria.ToEntity() } });
        }

        public SymbolLookupCriteria SymbolLookup(string Symbol)
        {
            // The returned criteria is the same object later passed to OnSymbolLookupReceived, so
            // a caller can match the answer by reference.
            SymbolLookupCriteria criteria = new SymbolLookupCriteria { SearchText = Symbol };
            SymbolLookup(criteria);
            return criteria;
        }

        public void RequestQuoteDetails(Contract Contract)
        {
            Send(new ClientRequest { Contracts = new ContractRequest { Info = new InfoRequest { Type = InfoRequestType.QuoteDetails, ContractID = Contract.ID } } });
        }

        public void RequestIndexComponents(Contract Contract)
        {
            Send(new ClientRequest { Contracts = new ContractRequest { Info = new InfoRequest { Type = InfoRequestType.IndexComponents, ContractID = Contract.ID } } });
        }

        /// <summary>
        /// Asks the server to create the forward of a (forex) base contract settling on a date; OnContractCreated
        /// answers with the returned request ID and the contract (null when the server refuses).
        /// </summary>
        public int RequestCreateForward(BaseContract baseContract, DateTime settlementDate)
        {
            // The ID is not kept locally; it travels in CreateContractRequest.RequestID and comes
            // back in the response's RequestID.
            int id = NextRequestID();
            Data.Contract contract = new Data.Contract
            {
                BaseContractID = baseContract.ID,
                BaseSymbol = baseContract.Name,
                CurrencyID = baseContract.Entity.CurrencyID,
                ContractKind = ContractKind.ForexForward,
                ExpirationDate = settlementDate
            };
            Send(new ClientRequest { Contracts = new ContractRequest { CreateContract = new CreateContractRequest { RequestID = id, Contract = contract } } });
            return id;
        }

        public CustomCompound CreateCustomCompound(CompoundType CompoundType)
        {
            return new CustomCompound(this, new Compound { CompoundType = CompoundType });
        }
        #endregion

        #region Server contract messages
        void ProcessContracts(ContractResponse response)
        {
            // A single base contract is merged first, so contracts in the same response can refer
            // to it.
            if (response.BaseContract != null)
                Merge(baseContracts, new[] { response.BaseContract }, e => e.ID, e => new BaseContract(this, e), (o, e) => o.Entity = e);
            // A nonzero BaseContractID marks the answer to RequestContracts: all contracts are
            // added and one OnContractsChanged is raised for that base contract, even when
            // Contracts is null.
            if (response.BaseContractID != 0)
            {
                if (response.Contracts != null)
                    response.Contracts.ForEach(c => AddContract(c));
                Raise(OnContractsChanged, baseContracts[response.BaseContractID]);
            }
            else if (response.Contracts != null)
                foreach (Data.Contract entity in response.Contracts)
                {
                    // Without a BaseContractID, each contract raises OnContractsChanged for its
                    // base contract when AddContract reports it as new, and OnContractChanged
                    // otherwise.
                    if (AddContract(entity))
                        Raise(OnContractsChanged, baseContracts[entity.BaseContractID]);
                    else
                        Raise(OnContractChanged, contracts.GetContract(entity.ID));
                }
            if (response.SymbolLookup != null)
            {
                SymbolLookupResponse lookup = response.SymbolLookup;
                Merge(baseContracts, lookup.BaseContracts, e => e.ID, e => new BaseContract(this, e), (o, e) => o.Entity = e);
                ContractList found = new ContractList();
                if (lookup.Contracts != null)
                    foreach (Data.Contract entity in lookup.Contracts)
                    {
                        AddContract(entity);
                        // The found list holds the client's own Contract objects, looked up after
                        // each entity is added.
                        found.Add(contracts.GetContract(entity.ID));
                    }
                SymbolLookupCriteria criteria;
                // A response with no Request uses ID 0. If no pending lookup matches, criteria are
                // rebuilt from the response's request, or from an empty one, so
                // OnSymbolLookupReceived still fires.
                int id = lookup.Request != null ? lookup.Request.ID : 0;
                lock (lookups)
                    if (lookups.TryGetValue(id, out criteria))
                        lookups.Remove(id);
                    else
                        criteria = new SymbolLookupCriteria { Entity = lookup.Request ?? new Data.SymbolLookupCriteria() };
                Raise(OnSymbolLookupReceived, criteria, found);
            }
            if (response.Info != null && response.Info.Request != null)
            {
                // Quote details and index components are dropped when the named contract is not
                // held.
                Contract contract = contracts.GetContract(response.Info.Request.ContractID);
                if (contract != null && response.Info.QuoteDetails != null)
                {
                    contract.Details = new QuoteDetails(response.Info.QuoteDetails);
                    Raise(OnQuoteDetailsChanged, contract);
                }
                IndexInfo index = response.Info.IndexInfo;
                if (contract != null && index != null)
                {
                    Merge(baseContracts, index.BaseContracts, e => e.ID, e => new BaseContract(this, e), (o, e) => o.Entity = e);
                    if (index.Contracts != null)
                        index.Contracts.ForEach(c => AddContract(c));
                    ContractList components = new ContractList();
                    // Component IDs that do not resolve to a held contract are skipped, so
                    // Components can be shorter than ContractIDs.
                    if (index.ContractIDs != null)
                        foreach (int id in index.ContractIDs)
                            if (contracts.GetContract(id) != null)
                                components.Add(contracts.GetContract(id));
                    contract.Components = components;
                    Raise(OnIndexComponentsReceived, contract);
                }
            }
            if (response.CreateContract != null)
            {
                // When the server returns no contract, created stays null, and OnContractCreated
                // reports the refusal under the request's ID.
                Contract created = null;
                if (response.CreateContract.Contract != null)
                {
                    AddContract(response.CreateContract.Contract);
                    created = contracts.GetContract(response.CreateContract.Contract.ID);
                }
                Raise(OnContractCreated, response.CreateContract.RequestID, created);
            }
        }
        #endregion
    }
}
