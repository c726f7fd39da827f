/*
 * Marks a method as a checked action when its controller's ResourceAuthorizeAttribute has
 * IsDefaultAction false.
 */
using System;

namespace Sysato.AspNetCore.Authorization;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
public class ResourceActionAttribute : Attribute
{ }
