// Stands in for the torredex chat SDK's data types: status codes, chat targets (users, rooms), messages, media, notices.
// The SDK's listener interfaces and enums that the game keeps in src/torredex are not repeated here.
using System;

namespace torredex
{
    public enum TorredexStatusCode
    {
        CodeOK,
        CodeNotInit,
        CodeNotLogin,
        CodeInvalidParam,
        CodeNotInRoom,
        CodeNotSupported
    }

    public interface TorredexListener
    {
    }

    public class TorredexChatTarget
    {
        public long ID { get; protected set; }
    }

    public class TorredexUser : TorredexChatTarget
    {
        public TorredexUser(long id, string name)
        {
            ID = id;
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class TorredexRoom : TorredexChatTarget
    {
        public TorredexRoom(int id)
        {
            ID = id;
        }
    }

    public class TorredexNotify
    {
    }

    public class TorredexMedia
    {
        // Length of a voice clip in milliseconds.
        public int Duration;
    }

    // A message's kind. The kinds themselves are the game's enum TorredexMessageType (src/torredex), which this
    // library cannot name from its own assembly, so the kind keeps the enum's value and compares with it.
    public struct TorredexMessageKind
    {
        public static readonly TorredexMessageKind Text = new TorredexMessageKind(0);
        public static readonly TorredexMessageKind Audio = new TorredexMessageKind(2);

        private readonly int value;

        private TorredexMessageKind(int value)
        {
            this.value = value;
        }

        public static bool operator ==(TorredexMessageKind kind, Enum type)
        {
            return type != null && kind.value == Convert.ToInt32(type);
        }

        public static bool operator !=(TorredexMessageKind kind, Enum type)
        {
            return !(kind == type);
        }

        public override bool Equals(object obj)
        {
            return obj is TorredexMessageKind && ((TorredexMessageKind)obj).value == value;
        }

        public override int GetHashCode()
        {
            return value;
        }
    }

    public class TorredexMessage
    {
        public TorredexUser sender;
        public TorredexChatTarget receiver;
        public TorredexMessageKind type;
        public string text;
        public TorredexMedia media;

        public static TorredexMessage CreateTextMessage(TorredexRoom room, string text)
        {
            TorredexMessage message = new TorredexMessage();
            message.receiver = room;
            message.type = TorredexMessageKind.Text;
            message.text = text;
            return message;
        }
    }
}
