// Stands in for the torredex chat SDK's TorredexAPI: a small in-process chat service. Each TorredexAPI is one client
// (GetInstance is this device's); clients log in, enter and leave rooms, and send text messages that reach the other
// clients in the room. A call the service cannot carry out returns its error code and calls nothing back; voice is
// not supported.
using System;
using System.Collections.Generic;

namespace torredex
{
    public class TorredexAPI
    {
        private static TorredexAPI instance;
        private static long lastUserId;
        private static readonly Dictionary<long, List<TorredexAPI>> roomMembers = new Dictionary<long, List<TorredexAPI>>();

        private readonly List<TorredexListener> listeners = new List<TorredexListener>();
        private readonly Dictionary<long, List<TorredexMessage>> localMessages = new Dictionary<long, List<TorredexMessage>>();
        private readonly Dictionary<long, TorredexRoom> rooms = new Dictionary<long, TorredexRoom>();
        private string appKey;
        private TorredexUser user;

        public static TorredexAPI GetInstance()
        {
            if (instance == null) instance = new TorredexAPI();
            return instance;
        }

        public TorredexStatusCode Init(string appKey, string packageName)
        {
            if (string.IsNullOrEmpty(appKey)) return TorredexStatusCode.CodeInvalidParam;
            this.appKey = appKey;
            return TorredexStatusCode.CodeOK;
        }

        public void AddListener(TorredexListener listener)
        {
            if (listener != null && !listeners.Contains(listener)) listeners.Add(listener);
        }

        public TorredexStatusCode Login(string name, string password)
        {
            if (appKey == null) return TorredexStatusCode.CodeNotInit;
            if (string.IsNullOrEmpty(name)) return TorredexStatusCode.CodeInvalidParam;
            if (user != null) Logout();
            user = new TorredexUser(++lastUserId, name);
            Notify(l => l.onLogin(TorredexStatusCode.CodeOK, user));
            return TorredexStatusCode.CodeOK;
        }

        public TorredexStatusCode Logout()
        {
            if (user == null) return TorredexStatusCode.CodeNotLogin;
            foreach (TorredexRoom room in new List<TorredexRoom>(rooms.Values)) LeaveRoom(room);
            user = null;
            Notify(l => l.onLogout(TorredexStatusCode.CodeOK));
            return TorredexStatusCode.CodeOK;
        }

        public TorredexStatusCode EnterRoom(TorredexRoom room)
        {
            if (user == null) return TorredexStatusCode.CodeNotLogin;
            if (room == null) return TorredexStatusCode.CodeInvalidParam;
            if (!rooms.ContainsKey(room.ID))
            {
                rooms[room.ID] = room;
                List<TorredexAPI> members;
                if (!roomMembers.TryGetValue(room.ID, out members)) roomMembers[room.ID] = members = new List<TorredexAPI>();
                members.Add(this);
            }
            Notify(l => l.onEnterRoom(TorredexStatusCode.CodeOK, room));
            return TorredexStatusCode.CodeOK;
        }

        public TorredexStatusCode LeaveRoom(TorredexRoom room)
        {
            if (user == null) return TorredexStatusCode.CodeNotLogin;
            if (room == null || !rooms.Remove(room.ID)) return TorredexStatusCode.CodeNotInRoom;
            roomMembers[room.ID].Remove(this);
            Notify(l => l.onLeaveRoom(TorredexStatusCode.CodeOK, room));
            return TorredexStatusCode.CodeOK;
        }

        public TorredexStatusCode SendMessage(TorredexMessage message)
        {
            if (user == null) return TorredexStatusCode.CodeNotLogin;
            if (message == null || message.receiver == null) return TorredexStatusCode.CodeInvalidParam;
            if (!message.type.Equals(TorredexMessageKind.Text)) return TorredexStatusCode.CodeNotSupported;
            if (!rooms.ContainsKey(message.receiver.ID)) return TorredexStatusCode.CodeNotInRoom;
            message.sender = user;
            foreach (TorredexAPI member in roomMembers[message.receiver.ID].ToArray())
            {
                member.Keep(message);
                if (member != this) member.Notify(l => l.onReceiveMessage(message));
            }
            Notify(l => l.onSendMessage(TorredexStatusCode.CodeOK, message));
            return TorredexStatusCode.CodeOK;
        }

        // The messages this client has seen in the room, newest first; with callback set they also come through onGetMessageList.
        public List<TorredexMessage> GetLocalMessages(TorredexRoom room, bool callback)
        {
            List<TorredexMessage> kept;
            List<TorredexMessage> list = room != null && localMessages.TryGetValue(room.ID, out kept) ? new List<TorredexMessage>(kept) : new List<TorredexMessage>();
            list.Reverse();
            if (callback)
            {
                List<TorredexMessage> copy = new List<TorredexMessage>(list);
                Notify(l => l.onGetMessageList(TorredexStatusCode.CodeOK, copy));
            }
            return list;
        }

        public TorredexStatusCode StartTalk(TorredexRoom room, Enum whineMode, bool isRealTime, int maxDuration)
        {
            return TorredexStatusCode.CodeNotSupported;
        }

        public TorredexStatusCode StopTalk()
        {
            return TorredexStatusCode.CodeNotSupported;
        }

        public TorredexStatusCode DownloadMessage(TorredexMessage message)
        {
            return TorredexStatusCode.CodeNotSupported;
        }

        public TorredexStatusCode PlayMessage(TorredexMessage message)
        {
            return TorredexStatusCode.CodeNotSupported;
        }

        public TorredexStatusCode StopPlay()
        {
            return TorredexStatusCode.CodeNotSupported;
        }

        private void Keep(TorredexMessage message)
        {
            List<TorredexMessage> kept;
            if (!localMessages.TryGetValue(message.receiver.ID, out kept)) localMessages[message.receiver.ID] = kept = new List<TorredexMessage>();
            kept.Add(message);
        }

        private void Notify(Action<TorredexMonoBehaviour> callback)
        {
            foreach (TorredexListener listener in listeners.ToArray())
            {
                TorredexMonoBehaviour behaviour = listener as TorredexMonoBehaviour;
                if (behaviour != null) callback(behaviour);
            }
        }
    }
}
