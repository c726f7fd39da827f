/*
 * Marks a class with a resource name, at most once per class.
 */
using Microsoft.AspNetCore.Mvc.Filters;

namespace Sysato.AspNetCore;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class ResourceAttribute : Attribute
{
    public string Name { get; }

    public ResourceAttribute(string name)
    {
        Name = name;
    }
}
