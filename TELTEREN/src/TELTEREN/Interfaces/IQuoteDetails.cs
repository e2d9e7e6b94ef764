/*
 * Descriptive quote data: a description string plus seven IPropertyList sections, such as
 * fundamentals, earnings per share, dividends and option statistics.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IQuoteDetails
    {
        string Description { get; }
        IPropertyList Details { get; }
        IPropertyList Fundamentals { get; }
        IPropertyList EarningsPerShare { get; }
        IPropertyList AnalystRecommendations { get; }
        IPropertyList DividendInformation { get; }
        IPropertyList KeyValuationRatios { get; }
        IPropertyList OptionStatistics { get; }

        new string ToString();
    }
}
