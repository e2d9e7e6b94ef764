/*
 * Two-state connection status: Disconnected is 0, the default, and Connected is 1.
 */
namespace TORLAFEN.Data {
    public enum ExchangeInterfaceState {
        Disconnected,
        Connected
    }
}
