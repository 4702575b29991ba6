// Working replacement for the messaging library (not served): the messages that the program
// exchanges with the launch pad. Requests default to Request; replies set their own type.
using System.Xml.Serialization;

namespace Keysight.LORROVIK.CommFabric.Messages
{
    public enum eMessageType
    {
        Request,
        Acknowledgement,
        Fault
    }

    [XmlInclude(typeof(Ping))]
    [XmlInclude(typeof(GetDiagnosticProperty))]
    [XmlInclude(typeof(GetDiagnosticPropertyAcknowledgement))]
    [XmlInclude(typeof(SetDiagnosticProperty))]
    [XmlInclude(typeof(SetDiagnosticPropertyAcknowledgement))]
    [XmlInclude(typeof(ErrorMessage))]
    public abstract class Message
    {
        public eMessageType MessageType { get; set; }
    }

    public class Ping : Message
    {
        public string Id { get; set; }
    }

    public class GetDiagnosticProperty : Message
    {
        public string Name { get; set; }
    }

    public class GetDiagnosticPropertyAcknowledgement : Message
    {
        public GetDiagnosticPropertyAcknowledgement()
        {
            MessageType = eMessageType.Acknowledgement;
        }

        public string Value { get; set; }
    }

    public class SetDiagnosticProperty : Message
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class SetDiagnosticPropertyAcknowledgement : Message
    {
        public SetDiagnosticPropertyAcknowledgement()
        {
            MessageType = eMessageType.Acknowledgement;
        }
    }

    public class ErrorMessage : Message
    {
        public ErrorMessage()
        {
            MessageType = eMessageType.Fault;
        }

        public string Message { get; set; }
    }
}
