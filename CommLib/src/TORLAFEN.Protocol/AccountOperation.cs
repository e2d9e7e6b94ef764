/*
 * Account operations numbered from zero; None comes first, so an unset value reads as None.
 */
namespace TORLAFEN.Protocol {
    public enum AccountOperation {
        None,
        CreateOrUpdate,
        Change,
        Delete,
        Recreate,
        ResetBalance,
        AdjustBalance,
        SetMargins,
        ZeroOutBalance,
        ZeroOutPositions,
    }
}
