/*
 * Starts an exclusion copy from a controller, which is otherwise unused. Call Ignore before
 * Update, because Update returns the base type.
 */
using Microsoft.AspNetCore.Mvc;

namespace Sysato.AspNetCore.Binding
{
    public static class ControllerBaseExtensions
    {
        public static ExcludeModelUpdater<T> UpdateWithExclude<T>(this ControllerBase controller)
        {
            return new ExcludeModelUpdater<T>();
        }
    }
}
