/*
 * Result of a margin calculation, tagged with a RequestID.
 */
using System.Runtime.InteropServices;


namespace TELTEREN
{
    [ComVisible(true)]
    public interface IMarginCalculatorResponse
    {
        int RequestID { get; }
        /// <summary>
        /// Initial and maintenance margin requirements come beside net option value, pre-trade cash
        /// requirement and risk value.
        /// </summary>
        double InitialMarginRequirements { get; }
        double MaintenanceMarginRequirements { get; }
        double NetOptionValue { get; }
        double PreTradeCashRequirements { get; }
        double RiskValue { get; }

        new string ToString();
    }
}
