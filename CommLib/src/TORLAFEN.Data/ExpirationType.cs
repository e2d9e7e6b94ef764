/*
 * Expiration cycles: Monthly is 0, and Week1 to Week5 take 1 to 5.
 */
namespace TORLAFEN.Data {
    public enum ExpirationType {
        Monthly,
        Week1,
        Week2,
        Week3,
        Week4,
        Week5,
        Quarterly,
        WednesdayMidMonth
    }
}
