/*
 * Runs before each MVC action to work out the caller's IP address and a numeric user id. It passes
 * both to the storage manager and then the data manager, along with the audit source fixed at
 * construction. Nothing happens after the action.
 */
using System;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using Microsoft.AspNetCore.Mvc.Filters;

namespace JalneTec.RalriTia.Extensions
{
    /* Sets audit info in Storage and DataManager before using it
     */
    internal class AuditInfoFilter : IActionFilter
    {
        private readonly AuditSources auditSource;
        private readonly IStorageManager storageManager;
        private readonly IDataManager dataManager;

        public AuditInfoFilter(IStorageManager storageManager, IDataManager dataManager, AuditSources auditSource = AuditSources.Undefined)
        {
            this.auditSource = auditSource;
            this.storageManager = storageManager;
            this.dataManager = dataManager;
        }

        public void OnActionExecuting(ActionExecutingContext context)
        {
            // The IP is null when the connection has no known remote address.
            string ip = context.HttpContext.Connection.RemoteIpAddress?.ToString();
            int? userId = null;

            var principal = context.HttpContext.User;

            // Anonymous callers and logins without the prefix keep a null user id.
            if (principal != null && principal.Identity.IsAuthenticated)
            {
                var login = principal.Identity?.Name;
                if (login.StartsWith("USR"))
                {
                    // The digits after the three-letter prefix become the id, so a login of USR42
                    // gives 42; int.Parse requires the remainder to be an integer.
                    userId = int.Parse(login.Substring(3));
                }
            }

            storageManager.SetAuditInfo(userId, auditSource, ip);
            dataManager.SetAuditInfo(userId, auditSource, ip);
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {

        }
    }
}
