/*
 * Routes are a NamedEntity with no extra fields, kept as a separate type.
 */
namespace TORLAFEN.Data
{
	public class Route : NamedEntity
	{
	}
}
