/*
 * Inflates raw deflate data, with no zlib or gzip header, into a new byte array; corrupt input
 * makes DeflateStream throw.
 */
using System.IO;
using System.IO.Compression;

namespace iNetNetAUTH
{
    public class ClsXceedZip
    {
        public byte[] UnCompressData(byte[] bytData)
        {
            MemoryStream objData = new MemoryStream();
            new DeflateStream(new MemoryStream(bytData), CompressionMode.Decompress).CopyTo(objData);
            return objData.ToArray();
        }
    }
}
