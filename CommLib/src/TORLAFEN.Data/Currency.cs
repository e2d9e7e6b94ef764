/*
 * Empty NamedEntity subclass that only gives currencies a distinct type.
 */
namespace TORLAFEN.Data
{
	public class Currency : NamedEntity
	{
	}
}
