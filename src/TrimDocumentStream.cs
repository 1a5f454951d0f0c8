/*
 * Exposes an electronic document's content as a read-only Stream, which ServiceStack can also
 * write directly into a response. GetWriter and GetStream first require full access and report a
 * failure as 404. GetStream returns a plain file stream when a cache path exists, while GetWriter
 * always wraps the document and fills response headers into Options. Content comes from running
 * the SDK extract after a DownloadNotifier is set up: Read copies its chunks into the caller's
 * buffer, and WriteToAsync writes them to the response. One counter, _bytesSoFar, serves as the
 * position for reads, seeks and chunk progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.GARROLOR.SDK;
using System.IO;
using System.Net;

namespace IXVEVO.GARROLOR.Service
{
    public class TrimDocumentStream : System.IO.Stream, ServiceStack.Web.IHasOptions,
        ServiceStack.Web.IStreamWriterAsync 
    {
        /// <summary>
        /// Taken from the document in the constructor and disposed along with this stream.
        /// </summary>
        private IXVEVO.GARROLOR.SDK.Database _database;
        private ElectronicDocument _record;
        private bool _pageMode = false;
        /// <summary>
        /// Passed to the extract's SuppressLastAction; set only through GetWriter.
        /// </summary>
        private bool _suppressLastAction = false;
        /// <summary>
        /// Passed to the extract's LogAsViewed; set only through GetWriter.
        /// </summary>
        private bool _forViewing;

        /// <summary>
        /// Opened by the first Read that finds a cache path, and kept open until the stream is
        /// disposed.
        /// </summary>
        private FileStream _cachedFile;

        public static TrimDocumentStream
            GetWriter(ElectronicDocument record, Disposition disposition,
            bool suppressLastAction, String urlEncodeFilename, bool forViewing)
        {
            // This is checked before anything is opened or read, and any failure looks to the
            // client like a missing document.
            if (!record.IsValidFor(SDK.AccessLevels.ForFullAccess))
            {
                throw new ServiceStack.HttpError (HttpStatusCode.NotFound, "101", "Document unavailable.");
            }
            TrimDocumentStream writer = new TrimDocumentStream(record, false);
            writer._suppressLastAction = suppressLastAction;
            writer._forViewing = forViewing;
            // Length here is the DocumentSize read in the constructor, which becomes the
            // Content-Length header.
            populateOptions(writer, record, disposition, writer.Length, urlEncodeFilename);
            return writer;
        }

   

        public static System.IO.Stream GetStream(ElectronicDocument record, bool pageMode = false)
        {
            if (!record.IsValidFor(SDK.AccessLevels.ForFullAccess))
            {
                throw new ServiceStack.HttpError (HttpStatusCode.NotFound, "101", "Document unavailable.");
            }

            // A non-empty cache path returns a shared read-only file stream, so no extract runs
            // and pageMode is not used.
            var path = record.GetCachePath();
            if (!String.IsNullOrEmpty(path))
            {
                return File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            else
            {
                return new TrimDocumentStream(record, pageMode);
            }
        }


        /// <summary>
        /// Holds -1 until the constructor sets it from DocumentSize.
        /// </summary>
        long _length = -1;

        private TrimDocumentStream(ElectronicDocument record, bool pageMode = false)
        {
            Options = new Dictionary<string, string>();
            this._pageMode = pageMode;
            _record = record;
            _database = record.Database;

            //check how big the document is
            _length =_record.DocumentSize;
        }

        private static void
            populateOptions(ServiceStack.Web.IHasOptions optionResult,
            ElectronicDocument record, Disposition disposition, long length, 
            String urlEncodeFilename)
        {
            // Each header is added only if it is absent, so values already placed in Options are
            // kept.
            if (!optionResult.Options.ContainsKey("Content-Type"))
            {
                optionResult.Options.Add("Content-Type", record.GetMimeType());
            }
            if (!optionResult.Options.ContainsKey("Content-Disposition"))
            {
                // An encoded name, if supplied, is used as given; otherwise commas are stripped
                // from the suggested name, so "Report, final.pdf" becomes "Report final.pdf".
                optionResult.Options.Add("Content-Disposition", string.Format("{0}; filename=\"{1}\"",
                    disposition,
                    urlEncodeFilename ?? cleanFileName(record.SuggestedFileName)));
            }
            if (!optionResult.Options.ContainsKey("Last-Modified"))
            {
                // The "r" format gives the RFC1123 date form used by HTTP headers.
                optionResult.Options.Add("Last-Modified", record.DateModifiedUTC.ToString("r"));
            }
            if (!optionResult.Options.ContainsKey("Content-Length"))
            {
                optionResult.Options.Add("Content-Length", length.ToString());
            }
        }

   

        public Disposition Disposition { get; private set; }
       
        private static string cleanFileName(string fileName)
        {
            return fileName.Replace(",", "");
        }

        

        public override bool CanRead
        {
            get { return true ; }
        }

        public override bool CanSeek
        {
            get { return true ; }
        }

        public override bool CanWrite
        {
            get { return false ; }
        }

        public override void Flush()
        {
            throw new NotImplementedException();
        }

        public override long Length
        {
            get { return _length ; }
        }

        /// <summary>
        /// Shares _bytesSoFar with Seek and Read, so setting it moves where the next Read starts.
        /// </summary>
        public override long Position
        {
            get 
            { return _bytesSoFar; } 
            set 
            { _bytesSoFar = value; }
        }

        /// <summary>
        /// The bytes are not returned from here; Read and WriteDocumentAsync get them through the
        /// DownloadNotifier each creates before calling this.
        /// </summary>
        private void extractDocument()
        {
            var extract = _record.GetExtractDocument();
            extract.ForWebBrowserViewing = false;
            extract.SuppressLastAction = _suppressLastAction;
            extract.LogAsViewed = _forViewing;
            extract.DoExtract(null, true, false, null);

        }
        async private System.Threading.Tasks.Task ExtractDocumentAsync()
        {
            
                // Task.Run moves the blocking extract onto a thread-pool thread, so the caller's
                // await does not block.
                await Task.Run(() =>
                {
                    extractDocument();
                });
        }

        long _bytesSoFar=0;

        public override int Read(byte[] buffer, int offset, int count)
        {

            var path = _record.GetCachePath();
            if (!String.IsNullOrEmpty(path))
            {
                if (_cachedFile == null)
                {
                    _cachedFile = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                // Every cached read starts at the shared counter, which Position and Seek move,
                // and advances it by the bytes read.
                _cachedFile.Seek(_bytesSoFar, SeekOrigin.Begin);
                int read = _cachedFile.Read(buffer, offset, count);
                _bytesSoFar += read;
                return read;
            }

            // Counts only this call's bytes, which places each chunk in the buffer. _bytesSoFar
            // keeps the stream-wide position.
            long _bytesRead = 0;
            


            //start the download     
            long end = _bytesSoFar + count;
            // Asks for count bytes from the current position; a position of 4096 and a count of
            // 1024 give an end of 5120.
            using (var notifier =
                        new DownloadNotifier(_database, count, _bytesSoFar, end))
            {
                notifier.OnChunkAvailable += (byte[] chunk, long chunkPos,
                    long chunkLen, bool lastChunk) =>
                {
                    // Chunks are copied one after another from the offset asked for, and their
                    // lengths add up to the count reported.
                    Buffer.BlockCopy(chunk, 0, buffer, offset + Convert.ToInt32(_bytesRead), Convert.ToInt32(chunkLen));
                    _bytesRead += chunkLen;
                    _bytesSoFar += chunkLen;
                };
                // With no cache path, every Read runs the extract again.
                extractDocument();                  //doing this will call the method before....
            }
            // The sum of the chunk lengths, or zero if no chunk arrived.
            return Convert.ToInt32(_bytesRead);
        }

        /// <summary>
        /// Begin and End reset the position before offset is added, while Current adds to it:
        /// Seek(-10, End) on a 1000-byte document gives 990. The result is not limited to the
        /// document's range.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            //sanity check
            if (origin == SeekOrigin.Begin)
            {
                _bytesSoFar = 0;
            }
            if (origin == SeekOrigin.End)
            {
                _bytesSoFar = Length;
            }
            _bytesSoFar += offset;
            return _bytesSoFar;
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The Database taken from the document is disposed here too, so it must not be used after
        /// the stream is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_database != null)
                {
                    _database.Dispose();
                }

                if (_cachedFile != null)
                {
                    _cachedFile.Dispose();
                }
            }
            base.Dispose(disposing);

         }

        /// <summary>
        /// ServiceStack calls this to write the response body. The flush runs only after the
        /// awaited extract has written every chunk.
        /// </summary>
        public async Task WriteToAsync(Stream responseStream, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        { 
            // Write directly to the Response output stream
            await WriteDocumentAsync(responseStream, token);
            await responseStream.FlushAsync(token);
        }

        private async Task WriteDocumentAsync(Stream responseStream, System.Threading.CancellationToken token)
        {
            // Asks for 4096-byte chunks from the current position, with -1 passed in place of an
            // end position.
            using (
                            var notifier =
                                new DownloadNotifier(_database, 4096, _bytesSoFar, -1))
            {
                notifier.OnChunkAvailable += (byte[] chunk, long chunkPos, long chunkLen, bool lastChunk) =>
                {
                    _bytesSoFar += chunkLen;
                    // Each chunk is written before the next is handed over, so the chunks reach
                    // the response whole and in order, before the flush.
                    responseStream.Write(chunk, 0, Convert.ToInt32(chunkLen));
             };

            await ExtractDocumentAsync();
     }
        }




        /// <summary>
        /// Response headers filled by populateOptions; the dictionary is created empty in the
        /// constructor.
        /// </summary>
        public IDictionary<string, string> Options { get; private set; }
    }
}
