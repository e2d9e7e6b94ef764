/*
 * Pit groups are an empty NamedEntity subclass used as their own type.
 */
namespace TORLAFEN.Data
{
	public class PitGroup : NamedEntity
	{
	}
}
