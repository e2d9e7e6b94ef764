/*
 * Tenor codes numbered consecutively from zero in declared order; Unknown is the default, so
 * reordering members changes every later stored value.
 */
namespace TORLAFEN.Data {
    public enum Tenor {
        Unknown,
        TN,
        ON,
        SN,
        SP,
        _1W,
        _2W,
        _3W,
        _1M,
        _2M,
        _3M,
        _4M,
        _5M,
        _6M,
        _7M,
        _8M,
        _9M,
        _10M,
        _15M,
        _18M,
        _21M,
        _1Y,
        _2Y
    }
}
