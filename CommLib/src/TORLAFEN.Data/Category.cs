/*
 * Empty NamedEntity subclass that gives categories their own distinct type.
 */
namespace TORLAFEN.Data
{
	public class Category : NamedEntity
	{
	}
}
