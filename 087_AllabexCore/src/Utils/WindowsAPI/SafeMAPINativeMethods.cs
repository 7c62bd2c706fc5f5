/*
 * Turns the recipients and attachments gathered by AddRecipientTo and AddAttachment into a Simple
 * MAPI message and passes it to MAPISendMail, which opens the mail client's compose window. Pack
 * copies each array of descriptors into one block of unmanaged memory and records the block in a
 * list. SendMailPopup frees that list in its finally block, so the blocks are released whether the
 * call returns, fails or throws. The lists stay on the instance, so a second call sends to the
 * same recipients and attachments again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Allabex.Core.Utils.WindowsAPI
{
    /// <summary>
    /// Sends mail through the mail client of the system (Simple MAPI, MAPISendMail of mapi32.dll):
    /// the client's own compose window opens with the recipients, subject, text and attachments.
    /// Where there is no MAPI (not Windows) sending throws.
    /// </summary>
    public class SafeMAPINativeMethods
    {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_TO = 1;
        private const int SUCCESS_SUCCESS = 0;
        private const int MAPI_USER_ABORT = 1;

        private readonly List<string> m_recipientsTo = new List<string>();
        private readonly List<string> m_attachments = new List<string>();

        public void AddRecipientTo(string email)
        {
            m_recipientsTo.Add(email);
        }

        public void AddAttachment(string fileName)
        {
            m_attachments.Add(fileName);
        }

        /// <summary>
        /// Opens the compose window of the mail client; false when the user gave up.
        /// </summary>
        public bool SendMailPopup(string subject, string body)
        {
            var message = new MapiMessage { subject = subject, noteText = body };
            var recipients = new MapiRecipDesc[m_recipientsTo.Count];
            for (int i = 0; i < recipients.Length; i++)
                recipients[i] = new MapiRecipDesc { recipClass = MAPI_TO, name = m_recipientsTo[i] };
            var files = new MapiFileDesc[m_attachments.Count];
            for (int i = 0; i < files.Length; i++)
                files[i] = new MapiFileDesc { position = -1, path = m_attachments[i], name = Path.GetFileName(m_attachments[i]) };

            var allocated = new List<IntPtr>();
            try
            {
                message.recipCount = recipients.Length;
                message.recips = Pack(recipients, allocated);
                message.fileCount = files.Length;
                message.files = Pack(files, allocated);
                // The null session and window handles leave logon and the parent window to MAPI.
                // The flags combine to 0x9: the client may ask the user to log on, and it shows
                // the message for editing instead of sending it at once.
                int error = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                // Only a user abort (1) gives false; any other nonzero code becomes an exception
                // that carries the code.
                if (error == MAPI_USER_ABORT)
                    return false;
                if (error != SUCCESS_SUCCESS)
                    throw new InvalidOperationException(string.Format("Почтовый клиент вернул ошибку MAPI {0}.", error));
                return true;
            }
            finally
            {
                foreach (var pointer in allocated)
                    Marshal.FreeHGlobal(pointer);
            }
        }

        /// <summary>
        /// An empty array gives IntPtr.Zero, so MAPI sees no list. Otherwise element i goes at
        /// offset i * size; with a size of 24, the third element starts 48 bytes into the block.
        /// </summary>
        private static IntPtr Pack<T>(T[] items, List<IntPtr> allocated)
        {
            if (items.Length == 0)
                return IntPtr.Zero;
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Length);
            // The block is recorded before it is filled, so it is still freed if StructureToPtr
            // throws.
            allocated.Add(block);
            for (int i = 0; i < items.Length; i++)
                Marshal.StructureToPtr(items[i], new IntPtr(block.ToInt64() + i * size), false);
            return block;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Field order must match the MAPI C structure, since sequential layout maps the fields by
        /// position. Because MapiMessage is a class, it is passed to MAPISendMail as a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
