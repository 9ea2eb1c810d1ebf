using System;
using System.Linq;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// A text message.
    /// 
    /// Notes:
    /// Container class.
    /// </summary>
    [Serializable]
    [XmlRoot("Message", Namespace = "urn:obratia.net:soa:core")]
    public class Message : Document
    {
        /// <summary>
        /// The actual message payload.
        /// </summary>
        private string messageValue;

        /// <summary>
        /// ctor for Xml Serialization.
        /// </summary>
        public Message()
            : base()
        {
            // Null is a valid payload. Equals and GetHashCode treat two null messages as equal.
            messageValue =  null;
        }

        /// <summary>
        /// ctor loads some messages.
        /// </summary>
        public Message( string message )
            : this()
        {
            messageValue    =   message;
        }

        [XmlAttribute( "MessageValue", Namespace = "urn:obratia.net:soa:core" )]
        public string MessageValue
        {
            get { return messageValue; }
            set { messageValue = value; }
        }

        /// <summary>
        /// Compare with another message
        /// </summary>
        /// <param name="other">The other message to compare with</param>
        /// <returns>bool</returns>
        public override bool Equals(object other)
        {
            // If parameter is null return false.
            if (null == other || GetType() != other.GetType())
            {
                return false;
            }

            Message otherMessage   = (Message) other;

            // Return true if they have the same value
            if (messageValue == otherMessage.messageValue)
            {
                return true;
            }

            // Otherwise, we did not match on the applicable data
            return false;
        }

        /// <summary>
        /// Provide a hash (it calls GetHashCode of the string object anyway)
        /// </summary>
        /// <returns>The hash code for this object</returns>
        public override int GetHashCode()
        {
            // Null maps to 0 so that it stays consistent with Equals on null payloads.
            return messageValue == null ? 0 : messageValue.GetHashCode();
        }
    }

    /// <summary>
    /// Holds a collection of messages.
    /// </summary>
    [Serializable]
    [XmlRoot("MessageList", Namespace = "urn:obratia.net:soa:core")]
    public class MessageList : System.Collections.Generic.List<Message>
    {
        public MessageList()
        {
        }

        public void Add(string message)
        {
            // Wraps each string. Duplicates are allowed because this is a plain List.
            this.Add(new Message(message));
        }

        public MessageList(System.Collections.Generic.List<string> messages)
            : this()
        {
            AddRange(messages);
        }

        public bool Contains(string item)
        {
            // Relies on Message.Equals, so a match means equal text regardless of which instance
            // holds it.
            return (this.Contains(new Message(item)));
        }

        public MessageList(System.Collections.Generic.List<Message> messages)
            : this()
        {
            AddRange(messages);
        }

        public MessageList(System.Collections.Generic.IEnumerable<Message> messages)
            : this()
        {
            AddRange(messages);
        }

        public void AddRange(System.Collections.Generic.List<string> messages)
        {
            foreach (string s in messages)
            {
                this.Add(new Message(s));
            }
        }

        public MessageList Concat(System.Collections.Generic.List<string> messages)
        {
            // Returns a new list and leaves this one unchanged. The existing messages come first,
            // then the wrapped strings.
            return new MessageList(this.Concat(new MessageList(messages)).ToList());
        }
    }
}
