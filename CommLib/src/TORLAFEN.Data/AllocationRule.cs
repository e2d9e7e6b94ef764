/*
 * Allocation rule choices Lots, Percent and Proportional, numbered 0 to 2 in declaration order.
 */
namespace TORLAFEN.Data {
    public enum AllocationRule {
        Lots,
        Percent,
        Proportional
    }
}
