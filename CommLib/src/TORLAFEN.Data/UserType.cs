/*
 * Six user types numbered 0 to 5 in declared order, with Admin as the default.
 */
namespace TORLAFEN.Data {
    public enum UserType {
        Admin,
        Trader,
        Research,
        PitBroker,
        TraderManager,
        UserAdmin
    }
}
