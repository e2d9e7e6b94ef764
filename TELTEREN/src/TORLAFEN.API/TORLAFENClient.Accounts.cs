/*
 * Applies the server's account messages to the client's accounts, positions, balances, currency
 * rates, margins and compound position groups, and raises a change event for each update.
 * ProcessAccount routes each part of an AccountRequest to ApplyPosition, ApplyBalance, ApplyRate
 * or ApplyGroup. Each of these looks up its account or currency first and drops the record without
 * an event when the lookup is null. The same file rebuilds the allocation block list from the
 * server and queues margin calculations to run later through Post. All of this reads and writes
 * the shared collections accounts, currencies, baseContracts, clearingHouses and allocationBlocks.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
    public partial class TORLAFENClient
    {
        #region Account messages
        /// <summary>
        /// Applies an account message: Account, Position, Balance, CurrencyRate, Margins, SpanMargin,
        /// CompoundPositionGroup, then AccountData.
        /// </summary>
        void ProcessAccount(AccountRequest request)
        {
            // The Delete flag applies to the Account, Position, Balance and CompoundPositionGroup
            // parts. CurrencyRate and Margins ignore it, and the records inside AccountData are
            // always applied as inserts or updates.
            bool delete = request.Operation == AccountOperation.Delete;
            if (request.Account != null)
            {
                // A delete for an account the client does not hold does nothing. A non-delete goes
                // through Merge, which either sets Entity on the held account or wraps the entity
                // in a new Account.
                Account known = accounts[request.Account.ID];
                if (delete && known != null)
                    accounts.Remove(known);
                else if (!delete)
                    Merge(accounts, new[] { request.Account }, e => e.ID, e => new Account(this, e), (o, e) => o.Entity = e);
            }
            if (request.Position != null)
                ApplyPosition(request.Position, delete);
            if (request.Balance != null)
                ApplyBalance(request.Balance, delete);
            if (request.CurrencyRate != null)
                ApplyRate(request.CurrencyRate);
            if (request.Margins != null)
                foreach (Margin margin in request.Margins)
                {
                    // A margin whose base contract the client does not hold is skipped. Otherwise
                    // every contract of that base contract gets OnContractChanged, because its
                    // margin has changed.
                    BaseContract bc = baseContracts[margin.BaseContractID];
                    if (bc == null)
                        continue;
                    bc.Margin = margin;
                    foreach (Contract contract in bc.Contracts.Values)
                        Raise(OnContractChanged, contract);
                }
            if (request.SpanMargin != null)
            {
                // A span margin for an account the client does not hold is dropped without an
                // event.
                Account account = accounts[request.SpanMargin.AccountID];
                if (account != null)
                {
                    account.SpanMargin = request.SpanMargin;
                    Raise(OnPortfolioMarginChanged, account);
                }
            }
            if (request.CompoundPositionGroup != null)
                ApplyGroup(request.CompoundPositionGroup, delete);
            AccountData data = request.AccountData;
            if (data != null)
            {
                // Accounts and clearing houses are merged before positions, balances, groups and
                // span margins, so records in the same AccountData can find a newly arrived
                // account instead of being dropped by the null checks.
                Merge(accounts, data.Accounts, e => e.ID, e => new Account(this, e), (o, e) => o.Entity = e);
                Merge(clearingHouses, data.ClearingHouses, e => e.ID, e => new ClearingHouse(e), (o, e) => o.Entity = e);
                if (data.Positions != null)
                    data.Positions.ForEach(p => ApplyPosition(p, false));
                if (data.Balances != null)
                    data.Balances.ForEach(b => ApplyBalance(b, false));
                if (data.CurrencyRates != null)
                    data.CurrencyRates.ForEach(ApplyRate);
                if (data.CompoundPositionGroups != null)
                    data.CompoundPositionGroups.ForEach(g => ApplyGroup(g, false));
                if (data.SpanMargins != null)
                    foreach (SpanMargin margin in data.SpanMargins)
                    {
                        Account account = accounts[margin.AccountID];
                        if (account == null)
                            continue;
                        account.SpanMargin = margin;
                        Raise(OnPortfolioMarginChanged, account);
                    }
            }
        }

        /// <summary>
        /// The server's position in a contract: the account's position is computed again, with its events.
        /// </summary>
        void ApplyPosition(Data.Position entity, bool delete)
        {
            // A position is applied only when both its account and its contract are held.
            // Otherwise it is dropped without an event.
            Account account = accounts[entity.AccountID];
            Contract contract = contracts.GetContract(entity.ContractID);
            if (account == null || contract == null)
                return;
            if (delete)
                account.CurrentPositions.Remove(entity.ContractID);
            else
                account.CurrentPositions[entity.ContractID] = entity;
            // Refresh recomputes the account's position in this contract from CurrentPositions.
            // Both position events then receive the same Position object.
            Position position = account.Refresh(contract);
            Raise(OnAvgPositionChanged, account, position);
            Raise(OnDetailedPositionChanged, account, position);
        }

        void ApplyBalance(Data.Balance entity, bool delete)
        {
            // Balances are keyed by currency ID in BalanceEntities. A balance for an unknown
            // account or currency is dropped.
            Account account = accounts[entity.AccountID];
            Currency currency = currencies[entity.CurrencyID];
            if (account == null || currency == null)
                return;
            if (delete)
                account.BalanceEntities.Remove(entity.CurrencyID);
            else
                account.BalanceEntities[entity.CurrencyID] = entity;
            account.GetBalance(currency);
            Raise(OnBalanceChanged, account, currency);
            Raise(OnAccountSummaryChanged, account, currency);
        }

        void ApplyRate(CurrencyRate rate)
        {
            // A rate for a currency the client does not hold is ignored.
            Currency currency = currencies[rate.CurrencyID];
            if (currency == null)
                return;
            currency.Rate = rate;
            // The rate is also published as a price: a Quote whose LastPrice is the rate and whose
            // LastDateTime is the rate's date. For example, a rate of 1.25 is seen by currency
            // price listeners as a last price of 1.25.
            Raise(OnCurrencyPriceChanged, currency, new Price(new Quote { LastPrice = rate.Rate, LastDateTime = rate.Date }));
        }

        void ApplyGroup(Data.CompoundPositionGroup entity, bool delete)
        {
            Account account = accounts[entity.AccountID];
            if (account == null)
                return;
            // A group is replaced, not updated: any held group with this ID is removed first. For
            // a delete, nothing else happens and no event is raised.
            CompoundPositionGroup group = account.Groups[entity.ID];
            if (group != null)
                account.Groups.Remove(group);
            if (delete)
                return;
            // The new group is built from the entity, and OnCompoundPositionGroupChanged fires
            // once for each of its legs, so a group with no legs raises no event.
            account.Groups.Add(group = new CompoundPositionGroup(account, entity));
            foreach (CompoundLegPosition leg in group.Positions)
                Raise(OnCompoundPositionGroupChanged, group, leg);
        }
        #endregion

        #region Allocation blocks
        /// <summary>
        /// Sends the user's allocation blocks; the server stores them and answers with OnAllocationBlocksChanged.
        /// </summary>
        public void SubmitAllocationBlocks(AllocationBlockList allocationBlocks)
        {
            // ToEntity(UserID) stamps the blocks with this user's ID before they are sent.
            Send(new ClientRequest { AllocationBlocks = allocationBlocks.ToEntity(UserID) });
        }

        /// <summary>
        /// Sets Valid on the blocks and their items (see AllocationBlock.Validate).
        /// </summary>
        public void ValidateAllocationBlock(AllocationBlockList allocationBlocks)
        {
            foreach (AllocationBlock block in allocationBlocks.Values)
                block.Validate(this);
        }

        AllocationBlockList BuildAllocationBlocks(UserAllocationBlockList entity)
        {
            AllocationBlockList list = new AllocationBlockList();
            if (entity.Items != null)
                foreach (AllocationBlockDesc desc in entity.Items)
                {
                    // Every block from the server is validated against this client while the list
                    // is built, so Valid is already set when OnAllocationBlocksChanged fires. Null
                    // Items gives an empty list.
                    AllocationBlock block = new AllocationBlock(desc, accounts);
                    block.Validate(this);
                    list.Add(block);
                }
            return list;
        }

        void ProcessAllocationBlocks(UserAllocationBlockList entity)
        {
            // The whole list is replaced, not merged, so blocks missing from the server's list
            // disappear.
            allocationBlocks = BuildAllocationBlocks(entity);
            Raise(OnAllocationBlocksChanged, allocationBlocks);
        }
        #endregion

        #region Margin calculator
        /// <summary>
        /// Computes the margin of the account with the request's hypothetical positions and orders, from the margin
        /// data, positions, prices and currency rates the client holds; the answer comes with the next batch of
        /// events as OnMarginCalculationCompleted. Returns the request's ID.
        /// </summary>
        public int RequestMarginCalculation(MarginCalculator.MarginCalculatorRequest request)
        {
            // Check runs on the caller's thread, so an invalid request throws to the caller and is
            // never posted or given an ID.
            request.Check();
            request.RequestID = NextRequestID();
            // Compute runs later inside the posted delegate, not in this call. The ID is returned
            // before any result exists, and callers match the completion event by it.
            Post(delegate { Raise(OnMarginCalculationCompleted, request.Compute()); });
            return request.RequestID;
        }
        #endregion
    }
}
