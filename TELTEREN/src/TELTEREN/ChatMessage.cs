/*
 * Wraps a TORLAFEN.API.ChatMessage for COM clients, reading every value from _native on demand and
 * converting the sender and timestamp into COM-friendly forms.
 */
namespace TELTEREN
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20071B44045D")]
    public class ChatMessage : IChatMessage
    {
        internal TORLAFEN.API.ChatMessage _native;

        /// <summary>
        /// Leaves _native unset, so a subclass must assign it before any property is read.
        /// </summary>
        protected ChatMessage()
        {
        }

        public ChatMessage(TORLAFEN.API.ChatMessage init)
        {
            this._native = init;
        }

        public IUser User
        {
            get
            {
                return Converter.Intf<IUser, TORLAFEN.API.User>(_native.User, delegate (TORLAFEN.API.User User)
                {
                    return new User(User);
                });
            }
        }

        public string Message
        {
            get
            {
                return _native.Message;
            }
        }

        /// <summary>
        /// ToOADate gives days since 30 December 1899, with the time of day as the fraction; noon
        /// on 1 January 1900 becomes 2.5.
        /// </summary>
        public double Timestamp
        {
            get
            {
                return _native.Timestamp.ToOADate();
            }
        }

        public bool Incoming
        {
            get
            {
                return _native.Incoming;
            }
        }

        public override string ToString()
        {
            return this._native.ToString();
        }
    }
}
