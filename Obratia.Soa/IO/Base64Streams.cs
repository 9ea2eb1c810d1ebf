using System;
using System.IO;

namespace Obratia.Soa.IO
{
    /// <summary>
    /// A stream that collects what is written to it and gives it back as base64 text, broken
    /// into lines when asked.
    /// </summary>
    public class Base64Encoder : MemoryStream
    {
        private bool newline;

        public Base64Encoder(int capacity, bool newline) : base(Math.Max(capacity, 0))
        {
            this.newline = newline;
        }

        public override string ToString()
        {
            return Convert.ToBase64String(ToArray(), newline ? Base64FormattingOptions.InsertLineBreaks : Base64FormattingOptions.None);
        }
    }

    /// <summary>
    /// A stream that reads the bytes that base64 text holds.
    /// </summary>
    public class Base64Decoder : MemoryStream
    {
        public Base64Decoder(string text) : base(Convert.FromBase64String(text), false)
        {
        }
    }
}
