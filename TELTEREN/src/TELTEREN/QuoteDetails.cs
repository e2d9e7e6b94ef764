/*
 * Presents native TORLAFEN quote details to COM clients as an IQuoteDetails: a description string
 * plus six property lists. Each list property passes the native list and a small factory delegate
 * to Converter.Intf, which supplies the IPropertyList handed back. The same pattern repeats for
 * details, fundamentals, earnings, recommendations, dividends, valuation ratios and option
 * statistics. Nothing is cached here, and each read goes back to the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007C936F1DE")]
    public class QuoteDetails : IQuoteDetails
    {
        /// <summary>
        /// Wrapped native details; stays null after the protected constructor, so only a subclass
        /// that assigns it can use the members.
        /// </summary>
        internal TORLAFEN.API.QuoteDetails _native;

        protected QuoteDetails()
        {
        }

        public QuoteDetails(TORLAFEN.API.QuoteDetails init)
        {
            _native = init;
        }

        public string Description
        {
            get { return _native.Description; }
        }

        public IPropertyList Details
        {
            get
            {
                // The delegate is where a native PropertyList becomes a PropertyList wrapper, and
                // the other five list getters use an identical one, so a change to how lists are
                // wrapped must be made in all six.
                return Converter.Intf<IPropertyList, TORLAFEN.API.PropertyList>(_native.Details, delegate (TORLAFEN.API.PropertyList PropertyList)
                {
                    return new PropertyList(PropertyList);
                });
            }
        }

        public IPropertyList Fundamentals
        {
            get
            {
                return Converter.Intf<IPropertyList, TORLAFEN.API.PropertyList>(_native.Fundamentals, delegate (TORLAFEN.API.PropertyList PropertyList)
                {
                    return new PropertyList(PropertyList);
                });
            }
        }

        public IPropertyList EarningsPerShare
        {
            get
            {
                return Converter.Intf<IPropertyList, TORLAFEN.API.PropertyList>(_native.EarningsPerShare, delegate (TORLAFEN.API.PropertyList PropertyList)
                {
                    return new PropertyList(PropertyList);
                });
            }
        }

        public IPropertyList AnalystRecommendations
        {
            get
            {
                return Converter.Intf<IPropertyList, TORLAFEN.API.PropertyList>(_native.AnalystRecommendations, delegate (TORLAFEN.API.PropertyList PropertyList)
                {
                    return new PropertyList(PropertyList);
                });
            }
        }

        public IPropertyList DividendInformation
        {
            get
            {
                return Converter.Intf<IPropertyList, TORLAFEN.API.PropertyList>(_native.DividendInformation, delegate (TORLAFEN.API.PropertyList PropertyList)
                {
                    return new PropertyList(PropertyList);
                });
            }
        }

        public IPropertyList KeyValuationRatios
        {
            get
            {
                return Converter.Intf<IPropertyList, TORLAFEN.API.PropertyList>(_native.KeyValuationRatios, delegate (TORLAFEN.API.PropertyList PropertyList)
                {
                    return new PropertyList(PropertyList);
                });
            }
        }

        public IPropertyList OptionStatistics
        {
            get
            {
                return Converter.Intf<IPropertyList, TORLAFEN.API.PropertyList>(_native.OptionStatistics, delegate (TORLAFEN.API.PropertyList PropertyList)
                {
                    return new PropertyList(PropertyList);
                });
            }
        }

        /// <summary>
        /// The text comes from the native object, so COM callers see the same string as .NET
        /// callers of the wrapped details.
        /// </summary>
        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
