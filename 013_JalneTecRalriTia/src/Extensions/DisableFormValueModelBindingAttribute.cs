/*
 * Applied to a controller or action, this attribute removes the form, form-file and jQuery-form
 * value providers before model binding runs, so the request body is left for the action to read
 * itself.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;

namespace JalneTec.RalriTia.Extensions
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class DisableFormValueModelBindingAttribute : Attribute, IResourceFilter
    {
        public void OnResourceExecuting(ResourceExecutingContext context)
        {
            var factories = context.ValueProviderFactories;
            // The loop walks backwards so that RemoveAt does not shift the entries that are still
            // to be checked.
            for (int i = factories.Count - 1; i >= 0; i--)
            {
                var factory = factories[i];
                if (factory is FormValueProviderFactory ||
                    factory is FormFileValueProviderFactory ||
                    factory is JQueryFormValueProviderFactory)
                {
                    factories.RemoveAt(i);
                }
            }
        }

        public void OnResourceExecuted(ResourceExecutedContext context)
        {
        }
    }
}
