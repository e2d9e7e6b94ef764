/*
 * Portfolio margin figures: initial and maintenance risk, initial and maintenance requirements,
 * and an overall risk value.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IPortfolioMargin
    {
        double InitialRisk { get; }
        double MaintenanceRisk { get; }
        double InitialReq { get; }
        double MaintenanceReq { get; }
        new string ToString();
        double RiskValue { get; }
    }
}
