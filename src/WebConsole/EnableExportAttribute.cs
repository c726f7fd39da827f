/*
 * Action filter that runs when the request carries an export query parameter. It turns a generic
 * list result into an object holding column keys, column labels and the original items. Columns
 * come from the model metadata of the list's first generic argument, leaving out properties whose
 * ExcelExportAttribute sets Export to false.
 */
using Sysato.AspNetCore.WebConsole;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sysato.AspNetCore.WebConsole
{
 

    public class EnableExportAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext context)
        {
            // Only the presence of the parameter counts, so ?export=0 still triggers the reshape.
            if (context.HttpContext.Request.Query.TryGetValue("export", out var exportValue))
            {
                if (context.Result is ObjectResult objectResult)
                {
                    // Non-generic results pass through unchanged, including arrays such as
                    // OrderDto[]; for List<OrderDto>, the item type is OrderDto.
                    if (objectResult.Value is IEnumerable list && list.GetType().IsGenericType)
                    {
                        var itemType = list.GetType().GetGenericArguments()[0];
                        var modelMetadataProvider = context.HttpContext.RequestServices.GetRequiredService<IModelMetadataProvider>();
                        // Properties without an ExcelExportAttribute are exported; with one, only
                        // Export decides.
                        var metadataList = modelMetadataProvider.GetMetadataForProperties(itemType).OfType<DefaultModelMetadata>().Where(x => {
                            var excelHidden = x.Attributes.Attributes.OfType<ExcelExportAttribute>().FirstOrDefault();
                            return excelHidden == null||excelHidden.Export;
                        }).ToList();

                        // DateTime and bool columns, nullable ones included, get a _fmt suffix,
                        // e.g. CreatedAt becomes the key CreatedAt_fmt, while other columns use
                        // the property name.
                        var keys = metadataList.Select(x => x.UnderlyingOrModelType== typeof(DateTime)||x.UnderlyingOrModelType==typeof(bool)?x.PropertyName+"_fmt": x.PropertyName).ToList();
                        // Labels line up with keys by index because both come from the same
                        // filtered list.
                        var labels = metadataList.Select(x =>x.GetDisplayName()).ToList();
                        // Replaces the result, so the client gets Keys, Labels and Items instead
                        // of the bare list.
                        context.Result = new ObjectResult(new
                        {
                            Keys =keys,
                            Labels =labels,
                            Items = list
                        });
                    }
                }
            }
        }
    }
}
