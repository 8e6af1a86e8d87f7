// Stand-in for the BirdMessenger library (not served by any registry): a small client for the tus
// resumable-upload protocol (version 1.0.0) on HttpClient. A POST creates the upload, PATCH
// requests send the stream in chunks; failures of the PATCH phase are reported through
// OnFailedAsync. Without a reachable tus server, the create request fails.
using System.Net.Http.Headers;
using System.Text;
using BirdMessenger.Collections;
using BirdMessenger.Events;

namespace BirdMessenger
{
    public enum UploadType
    {
        /// <summary>The whole rest of the stream in one PATCH request.</summary>
        Stream,
        /// <summary>One PATCH request per buffer.</summary>
        Chunk,
    }

    public class TusCreateRequestOption
    {
        public Uri Endpoint { get; set; }
        public MetadataCollection Metadata { get; set; } = new();
        public long UploadLength { get; set; }
        public bool IsUploadDeferLength { get; set; }
    }

    public class TusCreateResponse
    {
        public Uri FileLocation { get; set; }
    }

    public class TusPatchRequestOption
    {
        public Uri FileLocation { get; set; }
        public Stream Stream { get; set; }
        public UploadType UploadType { get; set; } = UploadType.Stream;
        public int UploadBufferSize { get; set; } = 1024 * 1024;
        public bool IsUploadDeferLength { get; set; }
        public Func<UploadProgressEvent, Task> OnProgressAsync { get; set; }
        public Func<UploadCompletedEvent, Task> OnCompletedAsync { get; set; }
        public Func<UploadExceptionEvent, Task> OnFailedAsync { get; set; }
    }

    public class TusPatchResponse
    {
        public long UploadedSize { get; set; }
    }

    public static class TusHttpClientExtensions
    {
        private const string TusVersion = "1.0.0";

        public static async Task<TusCreateResponse> TusCreateAsync(this HttpClient httpClient, TusCreateRequestOption option, CancellationToken cancellationToken = default)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, option.Endpoint);
            request.Headers.Add("Tus-Resumable", TusVersion);
            if (option.IsUploadDeferLength)
                request.Headers.Add("Upload-Defer-Length", "1");
            else
                request.Headers.Add("Upload-Length", option.UploadLength.ToString());
            if (option.Metadata.Count > 0)
                request.Headers.Add("Upload-Metadata", string.Join(",", option.Metadata.Select(x => $"{x.Key} {Convert.ToBase64String(Encoding.UTF8.GetBytes(x.Value))}")));
            request.Content = new ByteArrayContent(Array.Empty<byte>());

            using var response = await httpClient.SendAsync(request, cancellationToken);
            response.EnsureSuccessStatusCode();
            var location = response.Headers.Location ?? throw new InvalidOperationException("The tus server gave no upload location");
            return new TusCreateResponse { FileLocation = location.IsAbsoluteUri ? location : new Uri(option.Endpoint, location) };
        }

        public static async Task<TusPatchResponse> TusPatchAsync(this HttpClient httpClient, TusPatchRequestOption option, CancellationToken cancellationToken = default)
        {
            long offset = 0;
            long? total = option.IsUploadDeferLength || !option.Stream.CanSeek ? null : option.Stream.Length;
            try
            {
                var buffer = new byte[option.UploadType == UploadType.Chunk ? option.UploadBufferSize : 1024 * 1024];
                while (true)
                {
                    int read = await ReadFullAsync(option.Stream, buffer, cancellationToken);
                    bool last = read < buffer.Length;
                    using var request = new HttpRequestMessage(HttpMethod.Patch, option.FileLocation);
                    request.Headers.Add("Tus-Resumable", TusVersion);
                    request.Headers.Add("Upload-Offset", offset.ToString());
                    if (last && option.IsUploadDeferLength)
                        request.Headers.Add("Upload-Length", (offset + read).ToString());
                    request.Content = new ByteArrayContent(buffer, 0, read);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/offset+octet-stream");

                    using var response = await httpClient.SendAsync(request, cancellationToken);
                    response.EnsureSuccessStatusCode();
                    offset = response.Headers.TryGetValues("Upload-Offset", out var values) && long.TryParse(values.FirstOrDefault(), out var serverOffset)
                        ? serverOffset
                        : offset + read;

                    if (option.OnProgressAsync != null)
                        await option.OnProgressAsync(new UploadProgressEvent(offset, total));
                    if (last)
                        break;
                }

                if (option.OnCompletedAsync != null)
                    await option.OnCompletedAsync(new UploadCompletedEvent(offset));
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                if (option.OnFailedAsync == null)
                    throw;
                await option.OnFailedAsync(new UploadExceptionEvent(ex));
            }

            return new TusPatchResponse { UploadedSize = offset };
        }

        private static async Task<int> ReadFullAsync(Stream stream, byte[] buffer, CancellationToken cancellationToken)
        {
            int filled = 0;
            while (filled < buffer.Length)
            {
                int read = await stream.ReadAsync(buffer.AsMemory(filled), cancellationToken);
                if (read == 0)
                    break;
                filled += read;
            }
            return filled;
        }
    }
}

namespace BirdMessenger.Collections
{
    /// <summary>The Upload-Metadata pairs of a tus upload.</summary>
    public class MetadataCollection : Dictionary<string, string>
    {
    }
}

namespace BirdMessenger.Events
{
    public record UploadProgressEvent(long UploadedSize, long? TotalSize);

    public record UploadCompletedEvent(long UploadedSize);

    public record UploadExceptionEvent(Exception Exception);
}
