/*
 * Contract that produces a FormMetadata through a single Build call.
 */
using System.Text.Json;
using Sysato.AspNetCore.IntegratedMessage;

namespace Sysato.AspNetCore.Form
{
    public interface IFormMetadataBuilder
    {
        FormMetadata Build();
    }
}
