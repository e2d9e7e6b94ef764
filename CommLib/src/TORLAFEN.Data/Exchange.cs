/*
 * Exchanges reuse NamedEntity unchanged, under a separate type name.
 */
namespace TORLAFEN.Data
{
	public class Exchange : NamedEntity
	{
	}
}
