// Stands in for the torredex chat SDK's TorredexAPI: the client of a small chat service that the server stand-in
// carries (its chat/ paths, at the address Service that the Player sets from ServerList.xml), so the clients of every
// Player on that server share its users and rooms. GetInstance is this device's client; it logs in, enters and leaves
// rooms and sends text messages; on the engine's frames it fetches what the other clients sent to its rooms and
// hands each to the listeners' onReceiveMessage. A call the service cannot carry out returns its error code and
// calls nothing back; voice is not supported.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace torredex
{
    public class TorredexAPI
    {
        // The chat service's address (the server stand-in's), set by the Player.
        public static string Service;
        private static readonly HttpClient http = new HttpClient();
        private static TorredexAPI instance;

        private readonly List<TorredexListener> listeners = new List<TorredexListener>();
        private readonly Dictionary<long, List<TorredexMessage>> localMessages = new Dictionary<long, List<TorredexMessage>>();
        private readonly Dictionary<long, TorredexRoom> rooms = new Dictionary<long, TorredexRoom>();
        private string appKey;
        private TorredexUser user;
        private float nextFetch;

        private TorredexAPI()
        {
            Engine.Tick += Fetch;
        }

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
            user = new TorredexUser(long.Parse(Call("login", 0, name)), name);
            Notify(l => l.onLogin(TorredexStatusCode.CodeOK, user));
            return TorredexStatusCode.CodeOK;
        }

        public TorredexStatusCode Logout()
        {
            if (user == null) return TorredexStatusCode.CodeNotLogin;
            foreach (TorredexRoom room in new List<TorredexRoom>(rooms.Values)) LeaveRoom(room);
            Call("logout", 0, null);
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
                Call("enter", room.ID, null);
                rooms[room.ID] = room;
            }
            Notify(l => l.onEnterRoom(TorredexStatusCode.CodeOK, room));
            return TorredexStatusCode.CodeOK;
        }

        public TorredexStatusCode LeaveRoom(TorredexRoom room)
        {
            if (user == null) return TorredexStatusCode.CodeNotLogin;
            if (room == null || !rooms.Remove(room.ID)) return TorredexStatusCode.CodeNotInRoom;
            Call("leave", room.ID, null);
            Notify(l => l.onLeaveRoom(TorredexStatusCode.CodeOK, room));
            return TorredexStatusCode.CodeOK;
        }

        public TorredexStatusCode SendMessage(TorredexMessage message)
        {
            if (user == null) return TorredexStatusCode.CodeNotLogin;
            if (message == null || message.receiver == null) return TorredexStatusCode.CodeInvalidParam;
            if (!message.type.Equals(TorredexMessageKind.Text)) return TorredexStatusCode.CodeNotSupported;
            if (!rooms.ContainsKey(message.receiver.ID)) return TorredexStatusCode.CodeNotInRoom;
            if (Call("send", message.receiver.ID, message.text) != "ok") return TorredexStatusCode.CodeNotInRoom;
            message.sender = user;
            Keep(message);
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

        // Each half simulated second while logged in: the texts the other clients sent to this client's rooms.
        private void Fetch()
        {
            if (user == null || Time.unscaledTime < nextFetch) return;
            nextFetch = Time.unscaledTime + 0.5f;
            foreach (JsonElement letter in JsonDocument.Parse(Call("receive", 0, null)).RootElement.EnumerateArray())
            {
                TorredexRoom room;
                if (!rooms.TryGetValue(letter.GetProperty("Room").GetInt64(), out room)) continue;
                TorredexMessage message = TorredexMessage.CreateTextMessage(room, letter.GetProperty("Text").GetString());
                message.sender = new TorredexUser(letter.GetProperty("Sender").GetInt64(), letter.GetProperty("Name").GetString());
                Keep(message);
                Notify(l => l.onReceiveMessage(message));
            }
        }

        // One call to the chat service: chat/call?user=..&room=.. with the text as the body; its answer.
        private string Call(string call, long room, string text)
        {
            string url = Service.TrimEnd('/') + "/chat/" + call + "?user=" + (user == null ? 0 : user.ID) + "&room=" + room;
            using (HttpResponseMessage response = http.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(text ?? "", Encoding.UTF8) }))
                return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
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
