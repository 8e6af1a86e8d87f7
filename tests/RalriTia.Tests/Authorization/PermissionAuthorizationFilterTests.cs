using System.Reflection;
using System.Security.Claims;
using JalneTec.RalriTia;
using JalneTec.RalriTia.Authentication;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Controllers;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging.Abstractions;
using ErrorResponse = JalneTec.RalriTia.WebModel.ErrorResponse;

namespace RalriTia.Tests.Authorization;

/// <summary>The authorization filter as WebStartup registers it, with tokens from the program's own token issuer.</summary>
public class PermissionAuthorizationFilterTests
{
    // Answers the members a test names, a finished task or the type's default for every other one.
    public class Fake<T> : DispatchProxy where T : class
    {
        /// <summary>
        /// Keyed by method name only, so overloads share one answer; a property is named by its
        /// getter, such as "get_IsBasicLicense".
        /// </summary>
        private Dictionary<string, Func<object?[]?, object?>> answers = new();

        public static T With(Dictionary<string, Func<object?[]?, object?>> answers)
        {
            // Create makes the proxy; the cast through object reaches the Fake<T> instance behind
            // it so its answers can be set.
            var proxy = Create<T, Fake<T>>();
            ((Fake<T>)(object)proxy).answers = answers;
            return proxy;
        }

        /// <summary>
        /// A named answer wins. Otherwise a plain Task gets a completed task, a value type gets its
        /// default (false for bool, 0 for int), and void or any reference type gets null, so a
        /// Task&lt;T&gt; method with no answer returns null.
        /// </summary>
        protected override object? Invoke(MethodInfo? method, object?[]? args) =>
            answers.TryGetValue(method!.Name, out var answer) ? answer(args)
            : method.ReturnType == typeof(Task) ? Task.CompletedTask
            : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
    }

    /// <summary>
    /// One host config for every test, so the key that signs a token in Authorize is the same key
    /// that validates it.
    /// </summary>
    private static readonly HostConfig Host = new(Path.GetTempPath()) { JwtKey = Convert.ToBase64String(new byte[64]) };

    /// <summary>
    /// The basic flag is the only licence input; it is what the filter sees as IsBasicLicense.
    /// </summary>
    private static IConfigManager Config(bool basic) => Fake<IConfigManager>.With(new()
    {
        ["get_CurrentHostConfig"] = _ => Host,
        ["get_IsBasicLicense"] = _ => basic,
    });

    /// <summary>
    /// User 7, whose role holds exactly the given permissions.
    /// </summary>
    private static User UserWith(params UserPermissions[] permissions) =>
        new() { UserId = 7, Name = "Ann", Role = new Role { Permissions = permissions.ToHashSet() } };

    private static async Task<IActionResult?> Authorize(string action, User user, bool withToken = true, bool basic = false)
    {
        var config = Config(basic);
        // GetUser hands back this user whatever arguments it receives.
        var storage = Fake<IStorageManager>.With(new() { ["GetUser"] = _ => Task.FromResult(user) });
        var filter = new PermissionAuthorizationFilter(storage, Fake<ILocalOperations>.With(new()),
            NullLogger<PermissionAuthorizationFilter>.Instance, null, config);

        var http = new DefaultHttpContext();
        if (withToken)
        {
            // The token the web UI receives at sign-in, read back the way the Bearer scheme reads it.
            var token = new JWTManagerRepository(config).Authenticate(user.UserId).Token;
            var options = new JwtBearerOptions();
            new ConfigureJwtBearerOptions(config).Configure(options);
            // The first token handler checks the token against the parameters that
            // ConfigureJwtBearerOptions set; the assertion makes sure any refusal later comes from
            // the filter and not from a bad token.
            var validated = await options.TokenHandlers.First().ValidateTokenAsync(token, options.TokenValidationParameters);
            Assert.True(validated.IsValid);
            // Without a token, http.User stays the default principal of DefaultHttpContext.
            http.User = new ClaimsPrincipal(validated.ClaimsIdentity);
        }

        var method = typeof(WebsiteController).GetMethod(action)!;
        var descriptor = new ControllerActionDescriptor
        {
            ControllerName = "Website", ActionName = action, MethodInfo = method,
            ControllerTypeInfo = typeof(WebsiteController).GetTypeInfo(),
            EndpointMetadata = method.GetCustomAttributes().Cast<object>().ToList(),
        };
        var context = new AuthorizationFilterContext(new ActionContext(http, new RouteData(), descriptor), new List<IFilterMetadata>());
        await filter.OnAuthorizationAsync(context);
        // A null result means the filter let the action run.
        return context.Result;
    }

    [Fact]
    public async Task An_action_needs_a_token_and_a_role_that_holds_its_permission()
    {
        // With no token, the result is Unauthorized even though the role holds the right
        // permission.
        Assert.IsType<UnauthorizedResult>(await Authorize("CloneTimeline", UserWith(UserPermissions.EditTimeline), withToken: false));
        Assert.Null(await Authorize("CloneTimeline", UserWith(UserPermissions.EditTimeline)));
        // A valid token whose role lacks EditTimeline is refused with an ObjectResult that carries
        // an ErrorResponse.
        var denied = Assert.IsType<ObjectResult>(await Authorize("CloneTimeline", UserWith(UserPermissions.DeleteTimeline)));
        Assert.IsType<ErrorResponse>(denied.Value);
    }

    [Fact]
    public async Task A_licensed_action_is_refused_on_a_basic_licence_whatever_the_permissions()
    {
        // The licence check refuses the action even though the role holds its permission; the
        // error text names the part the licence does not include.
        var refused = Assert.IsType<ObjectResult>(await Authorize("CloneTimeline", UserWith(UserPermissions.EditTimeline), basic: true));
        Assert.Contains(LicenseNotIncludedException.NotIncludedText, ((ErrorResponse)refused.Value!).ErrorText);
        Assert.Null(await Authorize("CloneTimeline", UserWith(UserPermissions.EditTimeline), basic: false));
    }
}
