/*
 * Kinds of plugin change: add, remove or changed.
 */
namespace Api
{
    public enum TitlePluginTypeChangedAction
    {
        Add,
        Remove,
        Changed
    }
}
