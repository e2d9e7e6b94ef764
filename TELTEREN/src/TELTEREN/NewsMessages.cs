/*
 * Wraps a native news message collection for COM. Count and ToString pass straight through, and
 * Item wraps the native entry at an index in a new NewsMessage through Converter.Intf.
 */
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-200730864EF4")]
    public class NewsMessages : INewsMessages
    {
        /// <summary>
        /// Created up front so that a wrapper built with the parameterless constructor still has a
        /// native collection to read; the init constructor replaces it with the supplied one.
        /// </summary>
        internal TORLAFEN.API.NewsMessages _native = new TORLAFEN.API.NewsMessages();

        public NewsMessages()
        {
        }

        public NewsMessages(TORLAFEN.API.NewsMessages init)
        {
            _native = init;
        }

        public int Count
        {
            get { return _native.Count; }
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        public INewsMessage Item(int index)
        {
            return Converter.Intf<INewsMessage, TORLAFEN.API.NewsMessage>(_native[index], delegate (TORLAFEN.API.NewsMessage NewsMessage)
            {
                return new NewsMessage(NewsMessage);
            });
        }
    }
}
