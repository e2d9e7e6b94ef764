/*
 * Empty NamedEntity subclass that gives clearing houses their own type.
 */
namespace TORLAFEN.Data
{
	public class ClearingHouse : NamedEntity
	{
	}
}
