/*
 * Collects recipients and attached files in two lists. Send then lays them out as native Simple
 * MAPI arrays, calls MAPISendMail in mapi32.dll and frees that native memory afterwards. The lists
 * are kept after Send, so the same recipients and files go with every later message until Reset
 * clears them.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace Alronor
{
	namespace Forms
	{
		/// <summary>
		/// Builds one e-mail message (recipients and attached files) and hands it to the desktop's
		/// mail program through Simple MAPI's MAPISendMail. Reset clears it for the next message.
		/// </summary>
		public class ImageEMailer
		{
			/// <summary>
			/// Simple MAPI recipient classes, and the flag that lets MAPI show its logon dialog
			/// when no session exists.
			/// </summary>
			private const int MAPI_TO = 1;
			private const int MAPI_CC = 2;
			private const int MAPI_LOGON_UI = 0x00000001;

			private ArrayList m_Recipients = new ArrayList();
			private ArrayList m_Attachments = new ArrayList();

			public void Reset()
			{
				m_Recipients.Clear();
				m_Attachments.Clear();
			}

			/// <summary>
			/// When cc is true the recipient is a copy recipient, otherwise a main one. Nothing
			/// stops the same address from being added twice; it is then listed twice.
			/// </summary>
			public void AddRecip(string name, string address, bool cc)
			{
				MapiRecipDesc recipient = new MapiRecipDesc();
				recipient.recipClass = cc ? MAPI_CC : MAPI_TO;
				recipient.name = name;
				recipient.address = address;
				m_Recipients.Add(recipient);
			}

			public void Attach(string fileName)
			{
				MailAttach attachment = new MailAttach();
				// A position of -1 tells MAPI not to place the attachment inside the body text.
				attachment.position = -1;
				attachment.path = fileName;
				// The name shown is only the file part, so a path ending in photos\b.jpg gives
				// b.jpg.
				attachment.name = Path.GetFileName(fileName);
				m_Attachments.Add(attachment);
			}

			/// <summary>
			/// Returns MAPISendMail's result: 0 when the message was sent.
			/// </summary>
			public int Send(string subject, string body)
			{
				MapiMessage message = new MapiMessage();
				message.subject = subject;
				message.noteText = body;

				// The recipient and file arrays are laid out in native memory, one struct after
				// the other, as MAPISendMail reads them.
				int recipSize = Marshal.SizeOf(typeof(MapiRecipDesc));
				int fileSize = Marshal.SizeOf(typeof(MapiFileDesc));
				message.recipCount = m_Recipients.Count;
				// At least one struct is always allocated, so with no recipients the block is
				// still a real allocation for the finally step to free. The count passed to MAPI
				// stays 0.
				message.recips = Marshal.AllocHGlobal(recipSize * Math.Max(1, m_Recipients.Count));
				message.fileCount = m_Attachments.Count;
				message.files = Marshal.AllocHGlobal(fileSize * Math.Max(1, m_Attachments.Count));
				for (int i = 0; i < m_Recipients.Count; i++)
				{
					// Entry i goes at the base plus i times the struct size, so the third entry is
					// at base + 2 * recipSize. The last argument is false because the fresh block
					// holds no old strings to free.
					Marshal.StructureToPtr((MapiRecipDesc)m_Recipients[i], new IntPtr(message.recips.ToInt64() + i * recipSize), false);
				}
				for (int i = 0; i < m_Attachments.Count; i++)
				{
					MailAttach attachment = (MailAttach)m_Attachments[i];
					MapiFileDesc file = new MapiFileDesc();
					file.position = attachment.position;
					file.path = attachment.path;
					file.name = attachment.name;
					Marshal.StructureToPtr(file, new IntPtr(message.files.ToInt64() + i * fileSize), false);
				}

				try
				{
					return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI, 0);
				}
				finally
				{
					// This runs even when the call throws. DestroyStructure releases the ANSI
					// strings that StructureToPtr allocated, and it must run before FreeHGlobal
					// releases the blocks those strings' pointers sit in.
					for (int i = 0; i < m_Recipients.Count; i++)
					{
						Marshal.DestroyStructure(new IntPtr(message.recips.ToInt64() + i * recipSize), typeof(MapiRecipDesc));
					}
					for (int i = 0; i < m_Attachments.Count; i++)
					{
						Marshal.DestroyStructure(new IntPtr(message.files.ToInt64() + i * fileSize), typeof(MapiFileDesc));
					}
					Marshal.FreeHGlobal(message.recips);
					Marshal.FreeHGlobal(message.files);
				}
			}

			/// <summary>
			/// MapiMessage is a class, so it is passed as a pointer to its laid-out fields, the
			/// form MAPISendMail takes.
			/// </summary>
			[DllImport("mapi32.dll")]
			static extern int MAPISendMail(IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved);

			// Simple MAPI structures (mapi.h), ANSI strings.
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
				public IntPtr fileType;
			}
		}
	}
}
