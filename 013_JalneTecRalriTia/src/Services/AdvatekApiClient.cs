/*
 * Posts JSON requests to an Advatek node's versioned HTTP endpoint and returns one named member of
 * the reply's result object, plus a flag that is true only when both user names were refused. The
 * three public read methods all go through RequestAsync, which first tries the user that last
 * worked for the address (operator when none is known) and then falls back once to the other user.
 * SendAsync puts the user and auth hash in the URL query, posts with a client from
 * HttpClientHelper that has a five-second timeout and is disposed after each call, and reports
 * failure on a non-success status or an err member in the reply. GetOperatorUserEnabledAsync
 * bypasses this path with an unauthenticated GET.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Client for Advatek's HTTP JSON API, used to read the configuration,
/// constants and statistics of Advatek nodes. Stateless apart from remembering
/// which user each device authenticates as.
/// </summary>
public class AdvatekApiClient
{
	/// <summary>
	/// Hash of the empty password.
	/// </summary>
	public const string EmptyPasswordHash = "47RCHak2XLNh-_YJtN-8QSfoTlEac4NFdFXKP5cAjIY";

	public const string DefaultApiVersion = "v1.0";

	public const string OperatorUser = "oper";
	public const string AdminUser = "admin";

	private static readonly TimeSpan DefaultHttpTimeout = TimeSpan.FromSeconds(5);

	private readonly ILogger<AdvatekApiClient> log;
	/// <summary>
	/// Keyed by IPAddress.ToString(). An entry is written only when the fallback user succeeds, and
	/// nothing here removes one.
	/// </summary>
	private readonly ConcurrentDictionary<string, string> userByAddress = new();

	public AdvatekApiClient(ILogger<AdvatekApiClient> log)
	{
		this.log = log;
	}

	public Task<(JObject? result, bool deviceNotResponding)> StatisticReadAsync(IPAddress address, string apiVersion, string? authHash = null,
		CancellationToken cancellationToken = default)
	{
		return RequestAsync(address, apiVersion, authHash, "statisticRead", new { }, "statistic", cancellationToken);
	}

	public Task<(JObject? result, bool deviceNotResponding)> ConstantReadAsync(IPAddress address, string apiVersion, string? authHash = null,
		CancellationToken cancellationToken = default)
	{
		return RequestAsync(address, apiVersion, authHash, "constantRead", new { }, "constant", cancellationToken);
	}

	public Task<(JObject? result, bool deviceNotResponding)> ConfigReadAsync(IPAddress address, string apiVersion, string[] paths, string? authHash = null,
		CancellationToken cancellationToken = default)
	{
		return RequestAsync(address, apiVersion, authHash, "configRead", new { path = paths }, "config", cancellationToken);
	}

	/// <summary>
	/// Reads the device's operUser enable state via a plain GET /ver.
	/// Returns null when the device could not be reached or did not answer in the
	/// expected shape.
	/// </summary>
	public async Task<bool?> GetOperatorUserEnabledAsync(IPAddress address, CancellationToken cancellationToken = default)
	{
		try
		{
			using HttpClient httpClient = HttpClientHelper.CreateClient(DefaultHttpTimeout);
			using HttpResponseMessage response = await httpClient.GetAsync($"http://{address}/ver", cancellationToken);
			if (!response.IsSuccessStatusCode)
			{
				return null;
			}

			string content = await response.Content.ReadAsStringAsync(cancellationToken);
			JObject root = JObject.Parse(content);
			// Accepts the operUser block either wrapped in a result object or at the top level of
			// the reply.
			JObject? result = (root["result"] as JObject) ?? root;
			// A missing level anywhere along operUser.en yields null rather than false.
			return result["operUser"]?["en"]?.Value<bool?>();
		}
		catch (OperationCanceledException)
		{
			return null;
		}
		catch (Exception e)
		{
			log.LogDebug(e, "Failed to read Advatek version for {IP}: {Message}", address, e.Message);
			return null;
		}
	}

	private async Task<(JObject? result, bool deviceNotResponding)> RequestAsync(IPAddress address, string apiVersion, string? authHash,
		string request, object parameters, string resultMember, CancellationToken cancellationToken)
	{
		string key = address.ToString();
		// With nothing remembered, the order is oper then admin; with admin remembered, it is
		// admin then oper.
		string user = userByAddress.TryGetValue(key, out string? remembered) ? remembered : OperatorUser;
		string secondUser = user == OperatorUser ? AdminUser : OperatorUser;

		(JObject? result, bool failed) first = await SendAsync(address, apiVersion, user, authHash, request, parameters, resultMember, cancellationToken);
		if (!first.failed)
		{
			return first;
		}

		(JObject? result, bool failed) second = await SendAsync(address, apiVersion, secondUser, authHash, request, parameters, resultMember, cancellationToken);
		// Both users were refused, so the device is reported as not responding and the remembered
		// user is left unchanged.
		if (second.failed)
		{
			return (null, true);
		}

		log.LogInformation("Advatek device {IP} authenticated as {User}", address, secondUser);
		// Later requests to this address start with this user, so only the first request pays for
		// the extra round trip.
		userByAddress[key] = secondUser;
		return second;
	}

	private async Task<(JObject? result, bool failed)> SendAsync(IPAddress address, string apiVersion, string user, string? authHash,
		string request, object parameters, string resultMember, CancellationToken cancellationToken)
	{
		try
		{
			// A null authHash falls back to the empty-password hash.
			string url = $"http://{address}/{apiVersion}/?user={user}&auth={authHash ?? EmptyPasswordHash}";
			using HttpClient httpClient = HttpClientHelper.CreateClient(DefaultHttpTimeout);
			// The envelope version is always 1, whatever apiVersion is; for example
			// {"request":"configRead","version":1,"parameters":{"path":[...]}}.
			string body = JsonConvert.SerializeObject(new { request, version = 1, parameters });
			using StringContent content = new(body, Encoding.UTF8, "application/json");
			using HttpResponseMessage response = await httpClient.PostAsync(url, content, cancellationToken);

			if (!response.IsSuccessStatusCode)
			{
				log.LogDebug("Advatek {Request} as {User} failed for {IP}: HTTP {StatusCode}", request, user, address, response.StatusCode);
				return (null, true);
			}

			JObject root = JObject.Parse(await response.Content.ReadAsStringAsync(cancellationToken));
			// An err member counts as failure even on HTTP success, so RequestAsync retries as the
			// other user.
			if (root["err"] != null)
			{
				log.LogDebug("Advatek {Request} as {User} error for {IP}: {Error}", request, user, address, root["err"]?["msg"]?.ToString());
				return (null, true);
			}

			// Null when result or the named member is missing or not an object, yet still counted
			// as success.
			return (root["result"]?[resultMember] as JObject, false);
		}
		catch (OperationCanceledException)
		{
			// Cancellation here, and any other exception below, including a JSON parse error,
			// returns failed as false. RequestAsync then makes no second attempt and does not flag
			// the device as unresponsive.
			return (null, false);
		}
		catch (Exception e)
		{
			log.LogDebug(e, "Failed Advatek {Request} for {IP}: {Message}", request, address, e.Message);
			return (null, false);
		}
	}
}
