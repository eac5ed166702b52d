// Stand-in for OpenNETCF.WindowsCE.Messaging.Message (OpenNETCF Smart Device Framework): a message
// is its bytes.
namespace OpenNETCF.WindowsCE.Messaging
{
    public class Message
    {
        public Message() { }

        public Message(byte[] bytes)
        {
            MessageBytes = bytes;
        }

        public byte[] MessageBytes { get; set; }
    }
}
