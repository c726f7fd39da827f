/*
 * Attribute whose client validation name is Name, or else the given type's name when Name is null,
 * empty or whitespace.
 */
using System;

namespace Sysato.AspNetCore.ClientValidation
{
    public class ClientValidationAttribute : Attribute
    {
        public string? Name { get; set; }

        public string GetClientValidationName(Type type)
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                return type.Name;
            }

            return Name!;
        }
    }
}
