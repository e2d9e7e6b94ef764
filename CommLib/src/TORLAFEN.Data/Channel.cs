/*
 * Channels are a bare NamedEntity subclass kept as a separate type.
 */
namespace TORLAFEN.Data
{
	public class Channel : NamedEntity
	{
	}
}
