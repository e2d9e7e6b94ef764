/*
 * Empty NamedEntity subclass that gives contract groups a type of their own.
 */
namespace TORLAFEN.Data
{
	public class ContractGroup : NamedEntity
	{
	}
}
