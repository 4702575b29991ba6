// Stand-in for the instrument's launch pad server: listens on 127.0.0.1 (port 5702, or a numeric
// argument) and simulates the services named by the other arguments, each starting Running.
// A Stop or Start moves a service through its pending state to the final one in two seconds.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Keysight.LORROVIK.CommFabric.Messages;
using Keysight.LORROVIK.CommFabric.Transport;

var port = args.Where(a => a.All(char.IsDigit)).Select(int.Parse).DefaultIfEmpty(5702).First();
var services = new ConcurrentDictionary<string, string>(
    args.Where(a => !a.All(char.IsDigit)).Select(a => KeyValuePair.Create(a, "Running")));

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"Launch pad on 127.0.0.1:{port}, services: {string.Join(", ", services.Keys)}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Serve(client));
}

void Serve(TcpClient client)
{
    using (client)
    {
        try
        {
            var stream = client.GetStream();
            var request = RequestChannel.Read(stream);
            var reply = Answer(request);
            RequestChannel.Write(stream, reply);
            Console.WriteLine($"{Describe(request)} -> {Describe(reply)}");
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Request failed: {ex.Message}");
        }
    }
}

Message Answer(Message request)
{
    switch (request)
    {
        case Ping ping:
            return new Ping { Id = ping.Id, MessageType = eMessageType.Acknowledgement };
        case GetDiagnosticProperty get when services.TryGetValue(get.Name ?? "", out var state):
            return new GetDiagnosticPropertyAcknowledgement { Value = state };
        case SetDiagnosticProperty { Name: "Stop" } set when services.ContainsKey(set.Value ?? ""):
            Move(set.Value, "StopPending", "Stopped");
            return new SetDiagnosticPropertyAcknowledgement();
        case SetDiagnosticProperty { Name: "Start" } set when services.ContainsKey(set.Value ?? ""):
            Move(set.Value, "StartPending", "Running");
            return new SetDiagnosticPropertyAcknowledgement();
        case GetDiagnosticProperty get:
            return new ErrorMessage { Message = $"Unknown service {get.Name}." };
        case SetDiagnosticProperty set:
            return new ErrorMessage { Message = $"Unknown service or command: {set.Name} {set.Value}." };
        default:
            return new ErrorMessage { Message = $"Unknown request {request.GetType().Name}." };
    }
}

void Move(string service, string pending, string final)
{
    services[service] = pending;
    // A later Stop or Start that changed the state again wins over this one.
    Task.Delay(2000).ContinueWith(_ => services.TryUpdate(service, final, pending));
}

string Describe(Message message) => message switch
{
    Ping ping => $"Ping {ping.Id} ({ping.MessageType})",
    GetDiagnosticProperty get => $"Get {get.Name}",
    GetDiagnosticPropertyAcknowledgement ack => $"Value {ack.Value}",
    SetDiagnosticProperty set => $"{set.Name} {set.Value}",
    ErrorMessage error => $"Error: {error.Message}",
    _ => message.GetType().Name
};
