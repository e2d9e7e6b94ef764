/*
 * Two request kinds: QuoteDetails is 0 and the default, and IndexComponents is 1.
 */
namespace TORLAFEN.Protocol {
    public enum InfoRequestType {
        QuoteDetails,
        IndexComponents
    }
}
