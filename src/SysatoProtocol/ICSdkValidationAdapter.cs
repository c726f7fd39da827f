/*
 * Contract for turning a validation attribute and property metadata into a rule dictionary. IsFor
 * selects the attributes it handles.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Collections.Generic;

namespace Sysato.AspNetCore.SysatoProtocol
{
    
    public interface ICSdkValidationAdapter
    {
        bool IsFor(object validationAttr);
        IDictionary<string, object> Adapt(object validationAttr, ModelMetadata prop);

    }
}
