/*
 * Protocol limit categories: Position is 0, Order 1 and Loss 2.
 */
namespace TORLAFEN.Protocol {
    public enum LimitType {
        Position,
        Order,
        Loss
    }
}
