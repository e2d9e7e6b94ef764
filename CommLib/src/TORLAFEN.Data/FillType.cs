/*
 * Fill origins: Normal is 0 and the default, Manual 1 and External 2.
 */
namespace TORLAFEN.Data {
    public enum FillType {
        Normal,
        Manual,
        External
    }
}
