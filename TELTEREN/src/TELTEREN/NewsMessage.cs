/*
 * Wraps a TORLAFEN.API.NewsMessage for COM clients, passing its channel and text through and
 * converting its timestamp to an OLE Automation date.
 */
namespace TELTEREN
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007C6094AFC")]
    public class NewsMessage : INewsMessage
    {
        internal TORLAFEN.API.NewsMessage _native;

        /// <summary>
        /// Leaves _native unset; a subclass has to assign it before Channel, Message or Timestamp
        /// is read.
        /// </summary>
        protected NewsMessage()
        {
        }

        public NewsMessage(TORLAFEN.API.NewsMessage init)
        {
            this._native = init;
        }

        public string Channel
        {
            get
            {
                return _native.Channel;
            }
        }

        public string Message
        {
            get
            {
                return _native.Message;
            }
        }

        public double Timestamp
        {
            get
            {
                // A double counting days from 30 December 1899, the form that COM date values use.
                return _native.Timestamp.ToOADate();
            }
        }

        public override string ToString()
        {
            return this._native.ToString();
        }
    }
}
