using System;

namespace Alronor
{
    /// <summary>
    /// File entry with frame index and size, which stay zero until set.
    /// </summary>
    public class TaggedImage 
    {
        public TaggedImage(string fileName)
        {
            m_FileName = fileName;
            // The constructor sets only the file name; the flag, index and size start at false and
            // zero.
            m_Duplicate = false;
            m_Index = 0;
            m_Width = 0;
            m_Height = 0;
        }
        public string m_FileName; // file
        public bool m_Duplicate;
        public int m_Index; // frame index for images with more than one frame per file
        public int m_Width; // image width
        public int m_Height; // image height
    }

    public class MailEnvelop
    {
        public string id;
        public DateTime date;
        public string from;
        public string subject;
        public bool unread;
        /// <summary>
        /// Number of attachments.
        /// </summary>
        public int atts;
    }
    // attachment
    public class MailAttach
    {
        /// <summary>
        /// Position of the attachment within its message.
        /// </summary>
        public int position;
        public string path;
        public string name;
    }
}
