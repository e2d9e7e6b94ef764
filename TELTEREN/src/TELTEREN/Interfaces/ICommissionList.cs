/*
 * COM collection of commissions keyed by CommissionType, so lookup takes an enum value, passed
 * from COM as an integer such as 0 for Broker.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICommissionList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        ICommission First { get; }
        ICommission Last { get; }
        bool ContainsKey(CommissionType key);
        ICommission GetByIndex(int Index);
        new string ToString();

        ICommission Item(CommissionType key);
        ICommission ItemByIndex(int key);
        int IndexOf(ICommission item);
        /// <summary>
        /// Returns the CommissionType key stored at a position.
        /// </summary>
        CommissionType KeyByIndex(int indx);
    }
}
