/*
 * Loading states numbered 0 to 2, with None as the zero default.
 */
namespace TORLAFEN.Protocol {
    public enum ProviderLoadingState {
        None,
        PreLoad,
        PostLoad
    }
}
