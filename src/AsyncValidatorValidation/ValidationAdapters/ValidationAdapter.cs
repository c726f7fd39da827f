/*
 * Base for adapters. IsFor matches an attribute by its runtime type. Adapt wraps the attribute and
 * the property metadata in a ValidationContext and hands it to the subclass's AdaptAttribute.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Sysato.AspNetCore.SysatoProtocol;

namespace Sysato.AspNetCore.AsyncValidatorValidation.ValidationAdapters
{
    public abstract class ValidationAdapter<TValidationAttribute>: ICSdkValidationAdapter
    {
        public bool IsFor(object validationAttr) => validationAttr is TValidationAttribute;

        public IDictionary<string, object> Adapt(object validationAttr, ModelMetadata prop) 
        {
            // The cast throws for any attribute IsFor rejects, so Adapt expects one that IsFor
            // accepts.
            var ctx = new ValidationContext<TValidationAttribute>()
            {
                ValidationAttribute = (TValidationAttribute)validationAttr,
                ModelMetadata =prop
            };
          return AdaptAttribute(ctx);  
        }

       
        protected abstract IDictionary<string, object> AdaptAttribute(ValidationContext<TValidationAttribute> context);

        

        
    }
}
