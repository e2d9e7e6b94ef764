/*
 * Traders are a bare NamedEntity subclass with a type of their own.
 */
namespace TORLAFEN.Data
{
	public class Trader : NamedEntity
	{
	}
}
