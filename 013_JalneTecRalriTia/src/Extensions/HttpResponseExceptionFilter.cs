/*
 * This MVC action filter turns an unhandled exception into an ErrorResponse result and marks the
 * exception as handled. It logs at a level that depends on the exception type: not found and
 * user-facing exceptions as warnings, denied access as information, and anything else as an error
 * with the stack trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Extensions
{
    public class HttpResponseExceptionFilter : IActionFilter, IOrderedFilter
    {
        private readonly ILogger log;

        public HttpResponseExceptionFilter(ILogger<WebStartup> logger)
        {
            log = logger;
        }

        /// <summary>
        /// The high Order nests this filter inside lower-ordered action filters. Its
        /// OnActionExecuted therefore runs before theirs, and they see the result that has already
        /// been handled.
        /// </summary>
        public int Order => int.MaxValue - 10;

        public void OnActionExecuting(ActionExecutingContext context)
        {
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {
            if (context.Exception != null)
            {
                if (context.Exception is System.Collections.Generic.KeyNotFoundException)
                {
                    log.LogWarning(context.Exception, "Web request target not found: {Message}", context.Exception.Message);
                }
                else if (context.Exception is System.UnauthorizedAccessException)
                {
                    // Denied requests log only the method and path, without the exception.
                    log.LogInformation("Web request denied: {Method} {Path}", context.HttpContext.Request.Method, context.HttpContext.Request.Path.Value);
                }
                else if (context.Exception is UserFacingException)
                {
                    // expected problems reported back to the user, no stack trace needed
                    log.LogWarning("Web request failed: {Message}", context.Exception.Message);
                }
                else
                {
                    log.LogError(context.Exception, "Error in web request: {Message}", context.Exception.Message);
                }

                // this will stop it from bubbling up and being logged again
                context.Result = new ObjectResult(new WebModel.ErrorResponse(context.Exception));
                context.ExceptionHandled = true;
            }
        }
    }
}
