using System;
using System.IO;
using System.IO.Compression;


namespace Ralronix.MetrologyData.SetupData
{
    /// <summary>
    /// A data compression/decompression utility that is used to compress form and setup data to save network bandwidth
    /// </summary>
    public class DataCompressor
    {
        /// <summary>
        /// It compresses the given data using gzip compression. 
        /// </summary>
        /// <param name="orinalBytes"> original data</param>
        /// <returns> returns compressed data</returns>
        public byte[] Compress(byte[] orinalBytes)
        {
            MemoryStream stream = new MemoryStream();

                // leaveOpen is true so that disposing the GZip stream flushes the gzip footer
                // while stream stays usable; ToArray must run after the using block or the output
                // is cut short.
                using (Stream zip = new GZipStream(stream, CompressionMode.Compress, true))
                    zip.Write(orinalBytes, 0, orinalBytes.Length);

            return stream.ToArray();
        }
        
        /// <summary>
        /// Decompresses the provided data. 
        /// </summary>
        /// <param name="compressedBytes">compressed form data</param>
        /// <param name="originalLength"> it must the length of data after its decompression, in the byres</param>
        /// <returns> reurns decompressed data</returns>
        public byte[] DeCompress(byte[] compressedBytes, long originalLength)
        {
            // The caller has to pass the exact decompressed size, because the buffer is allocated
            // at that size and never grows.
            byte[] originalBytes = new byte[originalLength];

            MemoryStream compStream = new MemoryStream(compressedBytes);
                using (Stream zip = new GZipStream(compStream, CompressionMode.Decompress))
                {
                    int bytesRead = 0,totalBytesRead =0;
                    while(true)
                    {
                        // Reads at most 100 bytes per pass; once the buffer is full the requested
                        // count is 0, Read returns 0 and the loop ends.
                        int step = zip.Read(originalBytes, bytesRead, Math.Min(100, originalBytes.Length - bytesRead));
                        if (step == 0)
                            break;
                        bytesRead += step;
                        totalBytesRead += step;
                    };
                    
                    // Anything other than originalLength is rejected; longer data stops at the
                    // buffer size, and shorter data throws here.
                    if (totalBytesRead != originalLength)
                        throw new IOException(String.Format("Decompressed data size {0} is not the same as specified {1}", totalBytesRead, originalLength));

                    return originalBytes;
                }
                 
        }
    }
}
