/*
 * Presents a TORLAFEN.API.ChatMessages collection to COM, wrapping each message in a new
 * ChatMessage when Item reads it.
 */
namespace TELTEREN
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007E985045D")]
    public class ChatMessages : IChatMessages
    {
        /// <summary>
        /// Empty until the second constructor swaps in a supplied collection, which Count and Item
        /// then read.
        /// </summary>
        internal TORLAFEN.API.ChatMessages _native = new TORLAFEN.API.ChatMessages();

        public ChatMessages()
        {
        }

        public ChatMessages(TORLAFEN.API.ChatMessages init)
        {
            this._native = init;
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public override string ToString()
        {
            return this._native.ToString();
        }

        public IChatMessage Item(int index)
        {
            // Every call makes a fresh wrapper, so two reads of one index give different objects.
            return Converter.Intf<IChatMessage, TORLAFEN.API.ChatMessage>(_native[index], delegate (TORLAFEN.API.ChatMessage ChatMessage)
            {
                return new ChatMessage(ChatMessage);
            });
        }
    }
}
