/*
 * Drives the example host end to end through the shared ExampleFactory, using three kinds of
 * request: HTTP calls that carry header tuples, a raw in-process request whose remote address the
 * test sets, and two SignalR clients. The checks cover the response envelope with code, data and
 * error fields, and the export shape. They also cover how an invalid model and a thrown validation
 * exception become code 400, how the client identity and a forwarded address are read, and how the
 * hub passes a change between clients.
 */
using System.Net;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Sysato.AspNetCore.Tests;

/// <summary>
/// Joining the "example" collection makes xUnit give every test here the one ExampleFactory
/// instance instead of a host per class.
/// </summary>
[Collection("example")]
public class ExampleTests(ExampleFactory factory)
{
    /// <summary>
    /// The check test shows that only with this header does a validation exception come back as a
    /// code 400 envelope instead of a 500.
    /// </summary>
    static readonly (string, string) Ajax = ("X-Requested-With", "XMLHttpRequest");
    /// <summary>
    /// User id and wildcard permission headers are sent together on each /api call made through
    /// Send or Post.
    /// </summary>
    static readonly (string, string) Admin = ("X-User-Id", "1");
    static readonly (string, string) All = ("X-Permissions", "*");

    [Fact]
    public async Task Health_answers_OK()
    {
        Assert.Equal((HttpStatusCode.OK, "OK"), await factory.Send(HttpMethod.Get, "/actuator/health"));
    }

    [Fact]
    public async Task List_is_wrapped_in_the_envelope_and_POST_only()
    {
        // Post parses the body with JObject.Parse, so a non-JSON answer throws here rather than
        // failing an assertion.
        var result = await factory.Post("/api/example/list", null, Admin, All);

        Assert.Equal(200, (int)result["code"]);
        Assert.Equal(new[] { "first", "second" }, result["data"].Select(x => (string)x["name"]));
        // The same path requested with GET is expected to give 404, which is what the test name
        // means by POST only.
        Assert.Equal(HttpStatusCode.NotFound, (await factory.Send(HttpMethod.Get, "/api/example/list", null, Admin, All)).Status);
    }

    [Fact]
    public async Task Export_gives_keys_labels_and_items()
    {
        // The bare export flag in the query string switches the same action to a keys, labels and
        // items shape.
        var data = (await factory.Post("/api/example/list?export", null, Admin, All))["data"];

        // Formatted columns appear under keys ending in _fmt, and labels pair with keys by index.
        Assert.Equal(new[] { "Name", "CreatedAt_fmt", "Enabled_fmt" }, data["keys"].Select(x => (string)x));
        Assert.Equal(new[] { "名称", "创建时间", "启用" }, data["labels"].Select(x => (string)x));
        Assert.Equal(2, data["items"].Count());
    }

    [Fact]
    public async Task An_invalid_model_gives_code_400_with_member_errors()
    {
        // An empty name fails Required, and the expected message uses the display name rather than
        // the property name.
        var invalid = await factory.Post("/api/example/create", new { name = "" }, Admin, All);
        Assert.Equal(400, (int)invalid["code"]);
        Assert.Equal("The 名称 field is required.", (string)invalid["error"]);
        // member_errors keys the message by the C# property name Name, although the request sent
        // lower-case name.
        Assert.Equal("The 名称 field is required.", (string)invalid["member_errors"]["Name"]);

        var valid = await factory.Post("/api/example/create", new { name = "abc", count = 3 }, Admin, All);
        Assert.Equal((200, "abc", 3), ((int)valid["code"], (string)valid["data"]["name"], (int)valid["data"]["count"]));
    }

    [Fact]
    public async Task A_validation_exception_becomes_code_400_for_ajax_requests_only()
    {
        var result = await factory.Post("/api/example/check?age=-1", null, Ajax, Admin, All);
        Assert.Equal((400, "年龄不能小于0"), ((int)result["code"], (string)result["error"]));

        // Without the Ajax header the same failure is a plain 500 whose body has no code field.
        var (status, body) = await factory.Send(HttpMethod.Post, "/api/example/check?age=-1", null, Admin, All);
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.DoesNotContain("\"code\"", body);
    }

    [Fact]
    public async Task Identity_reads_the_client_headers_and_the_address_a_local_proxy_forwards()
    {
        async Task<JToken> Identity(IPAddress remote)
        {
            // TestServer.SendAsync builds the HttpContext directly, which lets the test set
            // Connection.RemoteIpAddress.
            var context = await factory.Server.SendAsync(c =>
            {
                c.Request.Method = "POST";
                c.Request.Path = "/api/example/identity";
                c.Connection.RemoteIpAddress = remote;
                c.Request.Headers["X-CLIENT-VERSION"] = "3";
                c.Request.Headers["X-CLIENT-PLATFORM"] = "ios";
                // Two addresses are forwarded, and the expected result, when trusted, is the first
                // one.
                c.Request.Headers["X-Forwarded-For"] = "203.0.113.5, 10.0.0.1";
            });
            return JObject.Parse(await new StreamReader(context.Response.Body).ReadToEndAsync())["data"];
        }

        // From loopback the forwarded header is honoured, so ipAddress is the first forwarded
        // entry.
        var data = await Identity(IPAddress.Loopback);
        Assert.Equal((3, "ios"), ((int)data["client"]["version"], (string)data["client"]["platform"]));
        Assert.Equal("203.0.113.5", (string)data["ipAddress"]);

        // From a non-local address the forwarded header is ignored and the connection address
        // itself is reported.
        data = await Identity(IPAddress.Parse("198.51.100.7"));
        Assert.Equal("198.51.100.7", (string)data["ipAddress"]);
    }

    [Fact]
    public async Task Data_source_hub_passes_a_change_to_the_other_clients()
    {
        HubConnection Connect() => new HubConnectionBuilder()
            .WithUrl(new Uri(factory.Server.BaseAddress, "/ws/hub/datasource"), o =>
            {
                // Long polling runs over plain HTTP requests, which the test server's handler
                // routes into the in-memory host.
                o.Transports = HttpTransportType.LongPolling;
                o.HttpMessageHandlerFactory = _ => factory.Server.CreateHandler();
            })
            .Build();

        await using var sender = Connect();
        await using var receiver = Connect();
        var changed = new TaskCompletionSource<(string, string)>();
        // TrySetResult ignores any later Changed call instead of throwing on a second result.
        receiver.On<string, string>("Changed", (id, timestamp) => changed.TrySetResult((id, timestamp)));
        await sender.StartAsync();
        await receiver.StartAsync();
        // The receiver registers under a tenant before the change is raised by the other
        // connection.
        await receiver.InvokeAsync("NotifyConnected", "tenant");

        await sender.InvokeAsync("RaiseChange", "orders", "t1");

        // WaitAsync caps the wait at ten seconds, so a missed broadcast fails the test instead of
        // hanging it.
        Assert.Equal(("orders", "t1"), await changed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }
}
