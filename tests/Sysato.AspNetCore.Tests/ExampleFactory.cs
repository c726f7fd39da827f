using System.Collections.Concurrent;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sysato.AspNetCore.Tests;

/// <summary>
/// One example host for every test that goes through it: the library keeps its scanned types in
/// static lists, so a second host would register them twice.
/// </summary>
public class ExampleFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// What the in-memory message bus logged: "Published {type}: {json}", in order.
    /// </summary>
    public ConcurrentQueue<string> BusLog { get; } = new();

    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.ConfigureLogging(x => x.AddProvider(new BusLogProvider(BusLog)));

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

class BusLogProvider(ConcurrentQueue<string> log) : ILoggerProvider, ILogger
{
    public ILogger CreateLogger(string categoryName) => categoryName == "Moonlit.InMemoryMessageBus" ? this : Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
        log.Enqueue(formatter(state, exception));

    public bool IsEnabled(LogLevel logLevel) => true;

    public IDisposable BeginScope<TState>(TState state) => null;

    public void Dispose()
    {
    }
}
