/*
 * Copies the rest of a stream, from its current position, into a byte array.
 */
using System.IO;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.Model.Extensions
{
    public static class StreamExtensions
    {
        public static byte[] ReadToEnd(this System.IO.Stream stream)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                byte[] buffer = new byte[25600];

                while (true)
                {
                    // Reads in 25,600-byte chunks until Read returns 0 at end of stream. The
                    // source stream is neither rewound nor disposed.
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read == 0)
                        return memStream.ToArray();

                    memStream.Write(buffer, 0, read);
                }
            }
        }
    }
}
