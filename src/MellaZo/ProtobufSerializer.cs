/*
 * Save messages as one line of text: the base64 of the message's bytes. Reading text that isn't
 * such a line throws, so the caller can fall back to a backup or a fresh message.
 */
using System;
using Google.Protobuf;

namespace MellaZo
{
    public static class ProtobufSerializer
    {
        public static string Serialize(IMessage message)
        {
            return Convert.ToBase64String(message.ToByteArray());
        }

        public static T DeSerialize<T>(MessageParser<T> parser, string data) where T : IMessage<T>
        {
            return parser.ParseFrom(Convert.FromBase64String(data));
        }
    }
}
