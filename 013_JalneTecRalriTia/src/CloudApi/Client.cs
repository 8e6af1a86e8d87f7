/*
 * Wraps each cloud call in one of two helpers: SendAsync builds a JSON request on the base
 * address, buffers the reply and turns it into the typed result, while GetFileAsync streams a
 * download and hands the live response to a FileResponse that the caller must dispose. Query
 * builds the optional query strings for both. A non-success status becomes ApiException carrying
 * the status code and the reply text, and the licence call returns a failed task without touching
 * the network.
 */
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace JalneTec.CloudApi;

/// <summary>
/// Client of the device cloud service: JSON over HTTPS against the service's base address, with
/// the caller's HttpClient (and its Authorization header). A reply other than success raises
/// <see cref="ApiException"/> with the status and body; an address that cannot be reached raises
/// the HttpClient's own error, which every caller already handles as the cloud being unavailable.
/// The service issues no licences to this program: a licence request is refused.
/// </summary>
public partial class Client
{
    /// <summary>
    /// Held without trailing slashes, so the joins in SendAsync and GetFileAsync put exactly one
    /// slash between base and path, for example a base ending in "/" joined with
    /// "api/audit-entries".
    /// </summary>
    private readonly string baseUrl;
    /// <summary>
    /// Supplied by the caller, who owns it and its headers; nothing in this class disposes it.
    /// </summary>
    private readonly HttpClient httpClient;

    public Client(string baseUrl, HttpClient httpClient)
    {
        this.baseUrl = baseUrl.TrimEnd('/');
        this.httpClient = httpClient;
    }

    public Task<AuthResponse> AuthenticateAsync(AuthRequest body, CancellationToken cancellationToken = default) =>
        SendAsync<AuthResponse>(HttpMethod.Post, "api/auth/device", body, cancellationToken);

    /// <summary>
    /// A null fileName or deviceSerial is left out of the query rather than sent empty.
    /// </summary>
    public Task<GetDeviceBlobDetailResponse> GetDeviceBlobDetailsAsync(string fileType, string? fileName, string? deviceSerial, CancellationToken cancellationToken = default) =>
        SendAsync<GetDeviceBlobDetailResponse>(HttpMethod.Get, "api/device-blobs/details" + Query(("fileType", fileType), ("fileName", fileName), ("deviceSerial", deviceSerial)), null, cancellationToken);

    public Task<UploadAuditEntriesResponse> UploadAuditEntriesAsync(UploadAuditEntriesRequest body, CancellationToken cancellationToken = default) =>
        SendAsync<UploadAuditEntriesResponse>(HttpMethod.Post, "api/audit-entries", body, cancellationToken);

    public Task<GetFileDetails> GetFileDetailsAsync(string fileType, string fileName, string? deviceSerial, CancellationToken cancellationToken = default) =>
        SendAsync<GetFileDetails>(HttpMethod.Get, "api/device-files/details" + Query(("fileType", fileType), ("fileName", fileName), ("deviceSerial", deviceSerial)), null, cancellationToken);

    /// <summary>
    /// The blob is streamed; versionId, contentHash and deviceSerial are optional filters dropped
    /// when null, and the returned FileResponse must be disposed to release the connection.
    /// </summary>
    public Task<FileResponse> GetDeviceBlobAsync(string fileType, string fileName, string? versionId, string? contentHash, string? deviceSerial, CancellationToken cancellationToken = default) =>
        GetFileAsync("api/device-blobs" + Query(("fileType", fileType), ("fileName", fileName), ("versionId", versionId), ("contentHash", contentHash), ("deviceSerial", deviceSerial)), cancellationToken);

    public Task<GetDeviceDetailsResponse> GetDeviceDetailsAsync(GetDeviceDetailsRequest body, CancellationToken cancellationToken = default) =>
        SendAsync<GetDeviceDetailsResponse>(HttpMethod.Post, "api/device-details", body, cancellationToken);

    /// <summary>Always refused: the service grants this program no licence.</summary>
    public Task<GenericLicenseResponse> GetLicenseAsync(GenericLicenseRequest body, CancellationToken cancellationToken = default) =>
        Task.FromException<GenericLicenseResponse>(new ApiException("The licence request was refused.", 403, null, null));

    public Task<DeviceReleaseInfoResponse> GetReleaseInfoAsync(CancellationToken cancellationToken = default) =>
        SendAsync<DeviceReleaseInfoResponse>(HttpMethod.Get, "api/device-releases", null, cancellationToken);

    /// <summary>
    /// The reply is read as object and thrown away, so only the status matters: success completes
    /// the task, anything else raises ApiException.
    /// </summary>
    public Task PinReleaseAsync(PinReleaseRequest body, CancellationToken cancellationToken = default) =>
        SendAsync<object>(HttpMethod.Post, "api/device-releases/pin", body, cancellationToken);

    public Task<ICollection<DemoFileListItem>> ListDemoFilesAsync(string? type, CancellationToken cancellationToken = default) =>
        SendAsync<ICollection<DemoFileListItem>>(HttpMethod.Get, "api/demo-files" + Query(("type", type)), null, cancellationToken);

    /// <summary>
    /// Type and code are escaped as path segments, so a slash or space inside them cannot change
    /// the route.
    /// </summary>
    public Task<FileResponse> DownloadDemoFileAsync(string type, string code, CancellationToken cancellationToken = default) =>
        GetFileAsync($"api/demo-files/{Uri.EscapeDataString(type)}/{Uri.EscapeDataString(code)}", cancellationToken);

    public Task<FileResponse> DownloadDemoFileCompanionAsync(string type, string code, string kind, CancellationToken cancellationToken = default) =>
        GetFileAsync($"api/demo-files/{Uri.EscapeDataString(type)}/{Uri.EscapeDataString(code)}/companions/{Uri.EscapeDataString(kind)}", cancellationToken);

    public Task<DemoFileMetadata> GetDemoFileMetadataAsync(string type, string code, CancellationToken cancellationToken = default) =>
        SendAsync<DemoFileMetadata>(HttpMethod.Get, $"api/demo-files/{Uri.EscapeDataString(type)}/{Uri.EscapeDataString(code)}/metadata", null, cancellationToken);

    /// <summary>
    /// Keeps only pairs whose value is not null and escapes each value: ("fileType", "a b") with
    /// ("fileName", null) gives "?fileType=a%20b", an all-null input gives an empty string so no
    /// bare "?" is appended, and an empty value is kept as "name=".
    /// </summary>
    private static string Query(params (string Name, string? Value)[] values)
    {
        var parts = values.Where(x => x.Value != null).Select(x => $"{x.Name}={Uri.EscapeDataString(x.Value!)}").ToList();
        return parts.Count == 0 ? string.Empty : "?" + string.Join("&", parts);
    }

    private async Task<T> SendAsync<T>(HttpMethod method, string path, object? body, CancellationToken cancellationToken)
    {
        // Request and response are disposed when the method returns, after the reply text has been
        // read.
        using var request = new HttpRequestMessage(method, $"{baseUrl}/{path}");
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // GET calls pass a null body and send no content; other bodies go as UTF-8 JSON from
        // Newtonsoft.Json.
        if (body != null)
            request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

        // ResponseContentRead buffers the whole reply before returning, so the connection is not
        // held while the text is read below.
        using var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);
        // The text is read before the status check so that a failure's body travels in
        // ApiException.Response.
        var text = response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
            throw new ApiException($"The cloud service answered {(int)response.StatusCode}.", (int)response.StatusCode, text, null);
        // An empty or whitespace reply yields default(T), which is null for the reference types
        // used here, so callers can receive null despite the non-nullable signature.
        return string.IsNullOrWhiteSpace(text) ? default! : JsonConvert.DeserializeObject<T>(text)!;
    }

    private async Task<FileResponse> GetFileAsync(string path, CancellationToken cancellationToken)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, $"{baseUrl}/{path}");
        // ResponseHeadersRead returns once the headers arrive, so the body is streamed rather than
        // buffered in memory.
        var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            // On failure the error body is read in full and both messages are disposed before the
            // exception is raised.
            var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            response.Dispose();
            request.Dispose();
            throw new ApiException($"The cloud service answered {(int)response.StatusCode}.", (int)response.StatusCode, text, null);
        }
        // The response is passed as owner so it stays alive while the caller reads the stream;
        // disposing the FileResponse closes both.
        return new FileResponse((int)response.StatusCode, await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false), response);
    }
}

/// <summary>A reply of the cloud service other than success.</summary>
public class ApiException : Exception
{
    public ApiException(string message, int statusCode, string? response, Exception? innerException)
        : base(message, innerException)
    {
        StatusCode = statusCode;
        Response = response;
    }

    public int StatusCode { get; }

    /// <summary>
    /// The reply body: empty when the service sent none, and null for the licence request refused
    /// locally.
    /// </summary>
    public string? Response { get; }
}

/// <summary>A downloaded file; disposing it closes the stream and the response.</summary>
public sealed class FileResponse : IDisposable
{
    /// <summary>
    /// What is disposed after the stream, here the HttpResponseMessage; may be null.
    /// </summary>
    private readonly IDisposable? owner;

    public FileResponse(int statusCode, Stream stream, IDisposable? owner)
    {
        StatusCode = statusCode;
        Stream = stream;
        this.owner = owner;
    }

    public int StatusCode { get; }

    public Stream Stream { get; }

    public void Dispose()
    {
        // The stream is closed first, then its owner.
        Stream.Dispose();
        owner?.Dispose();
    }
}
