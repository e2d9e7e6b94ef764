/*
 * Bit values: GTC 1, FOK 2, IOC 4 and AON 8, so GTC|IOC gives 5.
 */
namespace TORLAFEN.Data {
    public enum OrderFlags {
        None,
        GTC,
        FOK = 2,
        IOC = 4,
        AON = 8
    }
}
