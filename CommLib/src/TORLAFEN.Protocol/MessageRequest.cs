/*
 * Request envelope with optional single chat and news messages (tags 1 and 2), their list forms
 * (101 and 102) and an exchange interface (103).
 */
using System.Collections.Generic;
using ProtoSharp.Core;
using TORLAFEN.Data;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Protocol {
	public class MessageRequest {
		[Proto.Tag(1)]
		public ChatMessage ChatMessage;

		[Proto.Tag(2)]
		public NewsMessage NewsMessage;

        [Proto.Tag(101)]
        public List<ChatMessage> ChatMessages;

        [Proto.Tag(102)]
        public List<NewsMessage> NewsMessages;

        [Proto.Tag(103)]
        public ExchangeInterface ExchangeInterface;
   }
}
