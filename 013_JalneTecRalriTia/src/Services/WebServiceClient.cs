/*
 * Wraps the device cloud API. Most public calls build a generated API client over a shared
 * HttpClient, fetch a fresh JWT through GetApiToken, set it as that client's default Bearer
 * header, and then make the request. File uploads use the tus resumable protocol through
 * BirdMessenger: a create request registers the upload with metadata, then a chunked PATCH streams
 * the data through FillReadStream. Cloud-backup downloads use a second HttpClient with no overall
 * timeout and copy the body with CopyWithStallTimeout. Because the token lives on each client's
 * DefaultRequestHeaders, every call replaces the token that later requests on that client carry.
 */
using System.Net.Http.Headers;
using BirdMessenger;
using BirdMessenger.Collections;
using BirdMessenger.Events;
using JalneTec.CloudApi;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace JalneTec.RalriTia.Services;

public class WebServiceClient
{
    // Max idle gap between packets on the cloud-backup blob stream before we
    // give up. Any gap this long means the read side has stalled.
    private const int DownloadStallTimeoutSeconds = 60;

    private readonly ILogger log;
    /// <summary>
    /// Root for every generated API client and for the tus endpoint, which is resolved against it
    /// as /device-files.
    /// </summary>
    private readonly Uri BaseUri = new Uri("https://api.device-cloud.example");
    /// <summary>
    /// Used by the token, upload, detail, license, release and demo-file calls. Only blob downloads
    /// use the other client.
    /// </summary>
    private readonly HttpClient httpClient = new HttpClient();
    // Separate client for the cloud-backup blob download. The shared
    // httpClient caps its own Timeout at five minutes, which would terminate
    // any download over ~5 MB at 1 MBps; this client opts out of the global
    // timeout and relies on a stream-idle stall timeout instead.
    private readonly HttpClient downloadHttpClient = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

    public WebServiceClient(ILogger<WebServiceClient> logger)
    {
        log = logger;
        // used for data uploads
        httpClient.Timeout = TimeSpan.FromMinutes(5);
    }

    /// <summary>
    /// Requests a new token on every call with nothing cached, so each authenticated method below
    /// makes one extra round trip before its own request.
    /// </summary>
    public async Task<string> GetApiToken()
    {
        var client = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);
        var hardwareIdData = ConfigManager.GetHardwareId();
        // The device serial comes from the hardware id entry with the greatest key. An empty
        // collection makes Max or First throw, so no token can be requested.
        var deviceSerial = hardwareIdData.Item2.First(x => x.Key == hardwareIdData.Item2.Max(v => v.Key)).Value.HardwareId;

        var authResponse = await client.AuthenticateAsync(new AuthRequest
        {
            ApiKey = "YOUR_API_KEY",
            DeviceSerial = deviceSerial
        });


        return authResponse.JwtToken;
    }

    /// <summary>
    /// Asks for CLOUDBACKUP blob details for the given serial, passing null for the middle
    /// argument.
    /// </summary>
    public async Task<GetDeviceBlobDetailResponse?> GetDeviceBlobDetailsAsync(string deviceSerial)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);

        var token = await  GetApiToken();
        httpClient.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", token);

        return await apiClient.GetDeviceBlobDetailsAsync("CLOUDBACKUP",null,deviceSerial);
    }

    /// <summary>
    /// A caller that already holds a token can pass jwtToken to skip the authentication round trip;
    /// otherwise one is fetched. The entries are copied into a list for the request.
    /// </summary>
    public async Task<UploadAuditEntriesResponse> UploadAuditEntries(ICollection<AuditEntryModel> entries, string? jwtToken = null)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);

        var token = jwtToken ?? await GetApiToken();

        httpClient.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", token);
        return await apiClient.UploadAuditEntriesAsync( new UploadAuditEntriesRequest{Entries = entries.ToList()});
    }

    /// <summary>
    /// The text is uploaded as UTF-8 bytes under type TEXT. The byte count, not the character
    /// count, is passed both as the tus upload length and as OriginalFileSize; for example, "é"
    /// counts as 2 bytes.
    /// </summary>
    public async Task<(string fileLocation, long fileSize)> UploadStringContentToCloud(string content,string name, string? contentHash = null)
    {
        var jwtToken = await GetApiToken();

        //encode string as utf8 stream
        using var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(content));

        return await InternalUploadFileToCloud(jwtToken, stream, stream.Length, name, "TEXT", stream.Length,contentHash, null,
            null);
    }


    /// <summary>
    /// The upload is named by its file name without the directory, so /tmp/a/log.txt becomes
    /// log.txt, and the file's current length is recorded as OriginalFileSize.
    /// </summary>
    public async Task<(string fileLocation, long fileSize)> UploadFileToCloud(string filename, string fileType, string? contentHash = null)
    {
        var jwtToken = await GetApiToken();
        var displayName = Path.GetFileName(filename);
        var originalFileSize = new FileInfo(filename).Length;

        return await InternalUploadFileToCloud(jwtToken, filename, displayName, fileType, originalFileSize, contentHash);
    }

    public async Task<(string fileLocation, long fileSize)> InternalUploadFileToCloud(
        string jwtToken,
        string filename,
        string name,
        string fileType,
        long originalFileSize,
        string? contentHash = null,
        string? uploadId = null,
        Action<MetadataCollection>? updateMetadata = null)
    {
        // Opens the file read-only and passes its length as a known size, so the stream overload
        // sets a fixed UploadLength and later checks the uploaded byte count against it. The
        // stream is disposed after the awaited upload returns.
        using var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
        var fileSize = new FileInfo(filename).Length;

        return await InternalUploadFileToCloud(
            jwtToken,
            fileStream,
            fileSize,
            name,
            fileType,
            originalFileSize,
            contentHash,
            uploadId,
            updateMetadata);
    }

    public async Task<(string fileLocation, long fileSize)> InternalUploadFileToCloud(
        string jwtToken,
        Stream uploadStream,
        long? fileSize,
        string name,
        string fileType,
        long originalFileSize,
        string? contentHash = null,
        string? uploadId = null,
        Action<MetadataCollection>? updateMetadata = null)
    {
        // 8 MiB (8,388,608 bytes) per PATCH chunk. FillReadStream lets each read fill this buffer
        // completely unless the data runs out first.
        const int bufferSize = 1024 * 1024 * 8;

        log.LogInformation("Uploading file {Filename} for type {FileType}, size {FileSize:N0} bytes", name, fileType,
            fileSize);


        // Metadata sent with the tus create request. FileType is upper-cased, so "log" becomes
        // "LOG".
        var metadata = new MetadataCollection
        {
            ["FileName"] = name,
            ["MachineName"] = Environment.MachineName,
            ["FileType"] = fileType.ToUpper()
        };

        if (!string.IsNullOrEmpty(contentHash))
        {
            metadata["ContentHash"] = contentHash;
        }

        if (!string.IsNullOrEmpty(uploadId))
        {
            metadata["UploadId"] = uploadId;
        }

        // A zero or negative original size is left out of the metadata.
        if (originalFileSize > 0)
        {
            metadata["OriginalFileSize"] = originalFileSize.ToString();
        }

        // Runs after every built-in entry is set, so the callback can overwrite or remove any of
        // them.
        updateMetadata?.Invoke(metadata);

        var createOption = new TusCreateRequestOption
        {
            Endpoint = new Uri(BaseUri, "/device-files"),
            Metadata = metadata,
        };

        // With a known size, the server gets the total length up front. With null, the length is
        // deferred, which is how a stream of unknown length can be uploaded.
        if (fileSize.HasValue)
        {
            createOption.UploadLength = fileSize.Value;
        }
        else
        {
            createOption.IsUploadDeferLength = true;
        }

        //send file with httpclient

        httpClient.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", jwtToken);

        // The create response's FileLocation is the upload URL that the PATCH step writes to and
        // whose last segment is returned.
        var createResponse = await httpClient.TusCreateAsync(createOption);

        // track bytes uploaded and log every 1MB
        long lastReportedUploadedBytes = 0;
        // Set by OnFailedAsync and checked after TusPatchAsync returns, which turns a reported
        // failure into an exception for the caller.
        Exception? uploadException = null;

        var patchOption = new TusPatchRequestOption()
        {
            FileLocation = createResponse.FileLocation,
            
            Stream = new FillReadStream(uploadStream), // important - FillReadStream makes sure that we can fill the buffer PATCH payload - we did not se getting it wrong but precaution.
            
            UploadType = UploadType.Chunk,
            UploadBufferSize = bufferSize,
            IsUploadDeferLength = !fileSize.HasValue,
            OnProgressAsync = x =>
            {
                // A line is logged only when more than 1,000,000 bytes have passed since the last
                // logged report. For example, callbacks at 600,000 and 1,200,000 log only the
                // second, and the next log then needs more than 2,200,000.
                if (x is {UploadedSize: var uploadedSize} &&
                    uploadedSize - lastReportedUploadedBytes > 1_000_000)
                {
                    lastReportedUploadedBytes = uploadedSize;
                    
                    // With a known total, the trace shows a fraction formatted as a percent:
                    // 4,194,304 of 8,388,608 gives 0.5, shown as 50.0%. With a deferred length, it
                    // shows mebibytes instead.
                    if (x.TotalSize.HasValue != false)
                    {
                        var percentUploaded = (double)uploadedSize / x.TotalSize.Value;
                        log.LogTrace("Uploading {Filename} {UploadedProgress:P1}", name, percentUploaded);
                    }
                    else
                    {
                        log.LogTrace("Uploading {Filename} {UploadedBytes:N1} MB", name, uploadedSize / (1.0 * 1024 * 1024));
                    }

                }

                return Task.CompletedTask;
            },
            OnCompletedAsync = x =>
            {
                log.LogDebug("Upload complete for {Filename}", name);
                return Task.CompletedTask;
            },
            OnFailedAsync = x =>
            {
                uploadException = x.Exception;
                log.LogWarning(x.Exception, "Upload failed for {Filename}: {Message}", name, x.Exception.Message);
                return Task.CompletedTask;
            }
        };

        var uploadResponse = await httpClient.TusPatchAsync(patchOption);

        if (uploadException != null)
        {
            throw new Exception($"Upload failed for {name}", uploadException);
        }

        //we have to assume success unless we have a way to verify (we do not know length upfront)
        if (fileSize.HasValue && uploadResponse.UploadedSize != fileSize)
        {
            // Only a fixed-length upload can be checked. Any byte count different from fileSize,
            // higher or lower, is treated as a failure.
            throw new Exception("Upload failed (size)");
        }

        log.LogInformation("File uploaded: {Path}", createResponse.FileLocation);

        // Returns the last path segment of the upload URL without its trailing slash, so
        // /device-files/abc123/ gives abc123, together with the byte count the server reports.
        var parts = createResponse.FileLocation.Segments;
        return (parts[^1].TrimEnd('/'), uploadResponse.UploadedSize);
    }

    /// <summary>
    /// Fetches a new token and sets it on the shared client before requesting details; deviceSerial
    /// may be null.
    /// </summary>
    public async Task<GetFileDetails> GetFileDetailsAsync(string fileType, string fileName, string? deviceSerial = null)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);

        var token = await  GetApiToken();
        httpClient.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", token);

            var apiResponse =  await apiClient.GetFileDetailsAsync(fileType, fileName, deviceSerial);

        return apiResponse;
    }

    public async Task<string?> DownloadFileFromCloud(
        string tempFolder,
        string fileType,
        string fileName,
        string? versionId = null,
        string? contentHash = null,
        string? deviceSerial = null)
    {
        log.LogInformation("Downloading file type {FileType}, file name {FileName}", fileType, fileName);

        // Uses the download client, whose only time limit is the stall timeout in
        // CopyWithStallTimeout, and sets the token on that client's own header.
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), downloadHttpClient);

        var token = await  GetApiToken();
        downloadHttpClient.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", token);

        var apiResponse =  await apiClient.GetDeviceBlobAsync(fileType, fileName, versionId, contentHash, deviceSerial);

        // A null response means nothing is written and null is returned.
        if (apiResponse != null)
        {
            // The file goes into tempFolder under the requested name, or cloudbackup.zip when the
            // name is null. File.Create overwrites any file already at that path.
            var filename = Path.Combine(tempFolder, fileName ?? "cloudbackup.zip");

            using var fs = File.Create(filename);
            await CopyWithStallTimeout(apiResponse.Stream, fs);
            // Flushing before the size is read lets FileInfo report the full written length.
            await fs.FlushAsync();
            log.LogInformation("File downloaded to {Filename}, {FileSize:N0} bytes", filename, new FileInfo(filename).Length);
            return filename;
        }
        return null;
    }

    // Copies source -> destination with a per-iteration timeout. Reads iterate
    // until the stream is drained; each iteration is armed with a fresh
    // cancellation token that fires after DownloadStallTimeoutSeconds. Progress
    // on each iteration resets the timer, so slow-but-moving downloads succeed
    // while genuine stalls (server stops writing, connection idles out) abort
    // cleanly instead of continuing forever with no bytes flowing.
    private static async Task CopyWithStallTimeout(Stream source, Stream destination)
    {
        // 1 MiB per read. A read may return fewer bytes, and only those bytes are written.
        var buffer = new byte[1024 * 1024];
        while (true)
        {
            // A new token source on each pass restarts the 60-second window. The using statement
            // disposes it at the end of every pass, so timers do not pile up.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(DownloadStallTimeoutSeconds));
            int bytesRead;
            try
            {
                bytesRead = await source.ReadAsync(buffer, cts.Token);
            }
            catch (OperationCanceledException) when (cts.IsCancellationRequested)
            {
                // The filter maps only this loop's own timeout to TimeoutException; other
                // cancellation exceptions propagate unchanged. The window covers only the read,
                // not the write to the destination.
                throw new TimeoutException(
                    $"Download stalled - no data received within {DownloadStallTimeoutSeconds}s");
            }
            // A read of zero bytes means the end of the stream and ends the copy normally.
            if (bytesRead <= 0) break;
            await destination.WriteAsync(buffer.AsMemory(0, bytesRead));
        }
    }

    /// <summary>
    /// Returns only the Type field of the device details for the given device id.
    /// </summary>
    public async Task<string?> GetDeviceDetails(string deviceId)
    {
        global::JalneTec.CloudApi.Client apiClient =
            new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);

        string token = await  GetApiToken();
        httpClient.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", token);

        global::JalneTec.CloudApi.GetDeviceDetailsResponse deviceDetails = await apiClient.GetDeviceDetailsAsync(
            new GetDeviceDetailsRequest()
            {
                DeviceId = deviceId
            });

        return deviceDetails.Type;
    }

    /// <summary>
    /// Sends hardware profile data and linked unit information to the phone-home service.
    /// </summary>
    /// <param name="hardwareId">The hardware identifier.</param>
    /// <param name="hardwareTags">Hardware tags reported with the request.</param>
    /// <param name="linkedUnit">Linked unit info (main / self-main / sub) to derive role + main unit id.</param>
    /// <param name="hardware">The detected hardware profile information.</param>
    /// <param name="boardType">The board type reported with the hardware info.</param>
    /// <returns>The license data, or null when no token was issued</returns>
    public async Task<LicenseStoreData?> GetLicense(string hardwareId, IDictionary<string, string> hardwareTags, global::JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitRoleInfo linkedUnit, HardwareProfileInfo hardware, string boardType)
    {
        // Converts the linked-unit info into the role and main unit hardware id sent with the
        // request.
        var (linkedUnitRole, mainUnitHardwareId) = linkedUnit.ToPhoneHome();


        // Sent unchanged with every license request.
        const string DataModelHash = "403afdd5e34c8ba25ba3b8c01d4a2da7f72d91f0aaeeb9b4d694a226f3ae1b8f";

        var apiClient = new Client(BaseUri.ToString(), httpClient);

        var token = await GetApiToken();
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        var response = await apiClient.GetLicenseAsync(new GenericLicenseRequest()
        {
            HardwareId = hardwareId,
            MachineName = Environment.MachineName,
            Os = Environment.OSVersion.ToString(),
            Deployment = PlatformEnvironment.Current.Deployment.ToString(),
            AppVersion = StartupService.BalenaInfoEnricherInstance.ReleaseVersion ?? string.Empty,
            HardwareTags = hardwareTags,
            BalenaDeviceId = PlatformEnvironment.GetDeviceUUID(),
            BalenaName = StartupService.BalenaInfoEnricherInstance.BalenaDeviceName,
            DataModelHash = DataModelHash,
            // Linked unit (may be empty/null if unit isn't linked / in main or admin mode)
            LinkedUnitRole = linkedUnitRole,
            MainUnitHardwareId = mainUnitHardwareId,
            // Hardware profile information
            Hardware = new DeviceHardwareInfo
            {
                BoardModel = hardware.BoardModel,
                BoardType = boardType,
                CpuModel = hardware.CpuModel,
                OsDescription = hardware.OsDescription,
                OsArchitecture = hardware.OsArchitecture,
                ProcessorCount = hardware.ProcessorCount,
                TotalMemoryMb = hardware.TotalMemoryMb,
                RuntimeVersion = hardware.RuntimeVersion,
                Hypervisor = hardware.Hypervisor,
                CpuFeatures = hardware.CpuFeatures,
                InstructionSets = hardware.InstructionSets,
                CpuHasLse = hardware.CpuHasLse
            }
        });


        // A null or empty token means no license was issued, so null is returned and the other
        // response fields are dropped.
        if (string.IsNullOrEmpty(response.Token))
        {
            return null;
        }

        return new LicenseStoreData
        {
            Token = response.Token,
            Associated = response.Associated,
            RecoverySecret = response.RecoverySecret // Optional
        };
    }

    public async Task<DeviceReleaseInfoResponse?> GetReleaseInfo(CancellationToken cancellationToken = default)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);

        var token = await GetApiToken();
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        // The token is fetched outside the try, so authentication failures propagate. Only a 404
        // from the release query is turned into null.
        try
        {
            return await apiClient.GetReleaseInfoAsync(cancellationToken);
        }
        catch (ApiException ex) when (ex.StatusCode == 404)
        {
            // 404 = no release data available for this unit yet.
            // Treat as "no release info available" rather than a hard error.
            return null;
        }
    }

    public async Task PinRelease(Guid releaseId, CancellationToken cancellationToken = default)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);

        var token = await GetApiToken();
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

        try
        {
            // Only a 400 becomes an InvalidOperationException carrying the server's error text or
            // a fallback message. Other failures propagate as thrown.
            await apiClient.PinReleaseAsync(new PinReleaseRequest { ReleaseId = releaseId }, cancellationToken);
        }
        catch (ApiException ex) when (ex.StatusCode == 400)
        {
            // 400 = the service rejected the release id. Surface the server's
            // own error message so the UI can show something actionable.
            throw new InvalidOperationException(ExtractErrorMessage(ex.Response) ?? "The update service rejected the request.");
        }
    }

    /// <summary>
    /// Reads the error property of a JSON object body, so {"error":"Unknown release"} gives Unknown
    /// release. Blank text, invalid JSON, a non-object body or a missing property all give null,
    /// and the caller then uses its fallback message.
    /// </summary>
    private static string? ExtractErrorMessage(string? responseBody)
    {
        if (string.IsNullOrWhiteSpace(responseBody)) return null;
        try
        {
            var json = JObject.Parse(responseBody);
            return json["error"]?.ToString();
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Lists demo files, optionally filtered by type. Unlike the calls above, the demo-file methods
    /// fetch no token.
    /// </summary>
    public async Task<ICollection<DemoFileListItem>> GetDemoFiles(string? type = null)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);
        return await apiClient.ListDemoFilesAsync(type);
    }

    public async Task<Stream> GetDemoFile(string type, string code)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);
        var resp = await apiClient.DownloadDemoFileAsync(type, code);
        // The response body stream is handed back as is, for the caller to read and dispose.
        return resp.Stream;
    }

    /// <summary>Fetches a demo-file companion of the given kind from the cloud.</summary>
    public async Task<Stream> GetDemoFileCompanion(string type, string code, string kind)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);
        var resp = await apiClient.DownloadDemoFileCompanionAsync(type, code, kind);
        return resp.Stream;
    }

    /// <summary>
    /// Fetches the demo file's metadata without writing anything.
    /// </summary>
    public async Task<DemoFileMetadata> GetDemoFileManifest(string type, string code)
    {
        var apiClient = new global::JalneTec.CloudApi.Client(BaseUri.ToString(), httpClient);
        return await apiClient.GetDemoFileMetadataAsync(type, code);
    }

    /// <summary>
    /// Wraps a <see cref="Stream"/> and loops reads until the caller's buffer is full or
    /// the underlying stream signals EOF, so that each read hands the Tus PATCH upload a full buffer.
    /// </summary>
    private sealed class FillReadStream(Stream inner) : Stream
    {
        public override bool CanRead => inner.CanRead;
        public override bool CanSeek => inner.CanSeek;
        public override bool CanWrite => false;
        public override long Length => inner.Length;
        public override long Position
        {
            get => inner.Position;
            set => inner.Position = value;
        }

        /// <summary>
        /// Keeps reading until count bytes are filled or the inner stream returns 0. For example, 8
        /// MiB served in 64 KiB pieces loops 128 times, so a short result means the data has ended.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            var total = 0;

            while (total < count)
            {
                var read = inner.Read(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }

            return total;
        }

        /// <summary>
        /// Same filling loop as Read over the array slice, passing the cancellation token to each
        /// inner read.
        /// </summary>
        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            var total = 0;
            while (total < count)
            {
                var read = await inner.ReadAsync(buffer.AsMemory(offset + total, count - total), cancellationToken).ConfigureAwait(false);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }

            return total;
        }

        public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
        {
            // Loop until the Memory<byte> is fully satisfied (or the inner stream EOFs), so TUS sees
            // one complete buffer per call.
            var total = 0;
            while (total < buffer.Length)
            {
                // Slicing from total places each read after the bytes already filled.
                var read = await inner.ReadAsync(buffer.Slice(total), cancellationToken).ConfigureAwait(false);
                if (read <= 0)
                {
                    break;
                }
                total += read;
            }
            return total;
        }

        public override void Flush() => inner.Flush();
        /// <summary>
        /// Seek and Position act on the inner stream, so moving them moves the position the upload
        /// reads from.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);
        /// <summary>
        /// The wrapper is read-only, so resizing and writing are rejected.
        /// </summary>
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
