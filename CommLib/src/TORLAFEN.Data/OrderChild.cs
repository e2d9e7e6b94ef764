/*
 * Base for records owned by one order; OrderID is both tag 2 and the parent key.
 */
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {
	public abstract class OrderChild : IDChildEntity {
		[Proto.Tag(2)]
		public int OrderID;

		public override int ParentKey { get { return( OrderID ); } }
	}
}
