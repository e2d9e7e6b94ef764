/*
 * One commission amount by type; ID is typed CommissionType, matching the key of ICommissionList.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICommission
    {
        double Commissions { get; }
        CommissionType Type { get; }
        CommissionType ID { get; }

        new string ToString();
    }
}
