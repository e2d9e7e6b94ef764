/*
 * Serializable descriptive data for a quote: a text description plus named sections, each a list
 * of QuoteDetailsProperty entries.
 */
#pragma warning disable 1591
using System.Collections.Generic;

using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class QuoteDetails
    {
        [Tag(1)]
        public string Description;
        /// <summary>
        /// Section tags start at 10, leaving 2 to 9 unused; existing tags must stay fixed for
        /// stored or sent data to round-trip.
        /// </summary>
        [Tag(10)]
        public List<QuoteDetailsProperty> Details;
        [Tag(11)]
        public List<QuoteDetailsProperty> Fundamentals;
        [Tag(12)]
        public List<QuoteDetailsProperty> EarningsPerShare;
        [Tag(13)]
        public List<QuoteDetailsProperty> AnalystRecommendations;
        [Tag(14)]
        public List<QuoteDetailsProperty> DividendInformation;
        [Tag(15)]
        public List<QuoteDetailsProperty> KeyValuationRatios;
        [Tag(16)]
        public List<QuoteDetailsProperty> OptionStatistics;
    }
}
