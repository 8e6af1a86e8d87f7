using System;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.AspNetCore.Http;

namespace JalneTec.RalriTia.Extensions
{
    public static class HttpContextExtensions
    {
        public const string AuthenticatedUserItemKey = "JalneTec.AuthenticatedUser";

        /// <summary>
        /// Returns the authenticated <see cref="User"/> for the current request, or <c>null</c>
        /// when no user could be resolved (e.g. unauthenticated or not found).
        /// </summary>
        public static User TryGetAuthenticatedUser(this HttpContext httpContext)
        {
            // Reads only what an earlier step stored under AuthenticatedUserItemKey; this method
            // never resolves a user itself.
            if (httpContext.Items.TryGetValue(AuthenticatedUserItemKey, out var value) &&
                value is User typedUser)
            {
                return typedUser;
            }

            return null;
        }

        /// <summary>
        /// Returns the authenticated <see cref="User"/> for the current request, or
        /// throws <see cref="UnauthorizedAccessException"/> if no user is available.
        /// </summary>
        public static User GetAuthenticatedUser(this HttpContext httpContext)
        {
            // Throwing UnauthorizedAccessException here lets HttpResponseExceptionFilter log it as
            // a denied request.
            return httpContext.TryGetAuthenticatedUser() ?? throw new UnauthorizedAccessException();
        }
    }
}
