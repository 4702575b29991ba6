// Working replacement for the messaging library (not served): one TCP connection per request,
// each message framed as a 4-byte length and its XmlSerializer form.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using Keysight.LORROVIK.CommFabric.Messages;

namespace Keysight.LORROVIK.CommFabric.Transport
{
    public class RequestChannel
    {
        private IPAddress[] mAddresses;

        public string Address { get; set; }

        public int Port { get; set; }

        /// <summary>Further connection attempts after a refused or timed-out one.</summary>
        public int MaxRetries { get; set; }

        /// <summary>Milliseconds that each connection attempt may take.</summary>
        public int Timeout { get; set; }

        /// <summary>Resolves Address; connects to nothing, so nothing needs to listen yet.</summary>
        public void Start()
        {
            mAddresses = Dns.GetHostAddresses(Address);
        }

        /// <summary>
        /// Sends the message and returns the server's reply. A connection that fails MaxRetries + 1
        /// times, or no reply within timeout, ends in TimeoutException.
        /// </summary>
        public Message SendMessageWaitForReply(Message message, TimeSpan timeout)
        {
            if (mAddresses == null)
            {
                throw new InvalidOperationException("Start the channel before sending.");
            }
            for (var attempt = 0;; attempt++)
            {
                using (var client = new TcpClient())
                {
                    try
                    {
                        if (!client.ConnectAsync(mAddresses, Port).Wait(Timeout))
                        {
                            throw new SocketException((int)SocketError.TimedOut);
                        }
                    }
                    catch (Exception ex) when (ex is SocketException || ex.InnerException is SocketException)
                    {
                        if (attempt >= MaxRetries)
                        {
                            throw new TimeoutException($"Could not connect to {Address}:{Port}.", ex);
                        }
                        Thread.Sleep(200);
                        continue;
                    }
                    client.ReceiveTimeout = client.SendTimeout = (int)timeout.TotalMilliseconds;
                    try
                    {
                        var stream = client.GetStream();
                        Write(stream, message);
                        return Read(stream);
                    }
                    catch (IOException ex)
                    {
                        throw new TimeoutException($"No reply from {Address}:{Port} within {timeout}.", ex);
                    }
                }
            }
        }

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Message));

        public static void Write(Stream stream, Message message)
        {
            var body = new MemoryStream();
            Serializer.Serialize(body, message);
            stream.Write(BitConverter.GetBytes((int)body.Length), 0, 4);
            body.WriteTo(stream);
        }

        /// <summary>Reads one framed message; a stream that ends first gives EndOfStreamException.</summary>
        public static Message Read(Stream stream)
        {
            var length = BitConverter.ToInt32(ReadExactly(stream, 4), 0);
            return (Message)Serializer.Deserialize(new MemoryStream(ReadExactly(stream, length)));
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return buffer;
        }
    }
}
