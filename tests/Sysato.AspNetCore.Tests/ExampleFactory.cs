using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sysato.AspNetCore.Tests;

/// <summary>
/// One example host for every test that goes through it: the library keeps its scanned types in
/// static lists, so a second host would register them twice.
/// </summary>
public class ExampleFactory : WebApplicationFactory<Program>
{
    public async Task<(System.Net.HttpStatusCode Status, string Body)> Send(HttpMethod method, string url, object body = null, params (string Name, string Value)[] headers)
    {
        var request = new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) };
        foreach (var (name, value) in headers)
        {
            request.Headers.Add(name, value);
        }

        var response = await CreateClient().SendAsync(request);
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    public async Task<JObject> Post(string url, object body = null, params (string Name, string Value)[] headers) =>
        JObject.Parse((await Send(HttpMethod.Post, url, body, headers)).Body);
}

[CollectionDefinition("example")]
public class ExampleCollection : ICollectionFixture<ExampleFactory>;
