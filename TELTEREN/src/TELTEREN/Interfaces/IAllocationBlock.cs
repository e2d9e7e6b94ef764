/*
 * COM view of an allocation block: a named rule plus an ordered list of account items with lot
 * counts. Rule is the only settable property, Set changes the name and rule together, and Add or
 * Insert place an account with its lots into Items.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IAllocationBlock
    {
        AllocationRule Rule { get; set; }
        IAllocationBlockItems Items { get; }
        bool Valid { get; }
        IBalance TotalBalance { get; }
        int TotalLots { get; }
        IBalanceList Balances { get; }
        string Name { get; }
        int ID { get; }
        void Set(string name, AllocationRule rule);
        IAllocationBlockItem Add(IAccount account, int lots);
        IAllocationBlockItem Insert(int Pos, IAccount account, int lots);
        IDetailedPositionList DetailedPositions { get; }
        IABAggregatedPositionIDList AvgPositions { get; }

        new string ToString();
    }
}
