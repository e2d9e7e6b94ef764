/*
 * Order variants numbered 0 to 2, with Normal as the zero default.
 */
namespace TORLAFEN.Protocol {
    public enum ExtOrderType {
        Normal,
        OCO,
        OSO
    }
}
