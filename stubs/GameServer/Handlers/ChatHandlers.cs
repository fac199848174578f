// Stand-in for the torredex chat service that the chat SDK stand-in (stubs/Chat) talks to: its users, rooms and
// members, kept in this server's memory so that every Player reaching this server shares them. A text sent to a room
// waits in each other member's mailbox until that client fetches it. Paths (POST, ?user=ID&room=ID, text in the body):
// chat/login (body: name; answers the new user's id), chat/logout, chat/enter, chat/leave, chat/send (body: text),
// chat/receive (answers the mailbox as JSON [{Room, Sender, Name, Text}] and empties it).
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    public static class ChatHandlers
    {
        public class Letter
        {
            public long Room { get; set; }
            public long Sender { get; set; }
            public string Name { get; set; }
            public string Text { get; set; }
        }

        static long lastUserId;
        static readonly Dictionary<long, string> users = new Dictionary<long, string>();
        static readonly Dictionary<long, List<long>> rooms = new Dictionary<long, List<long>>();
        static readonly Dictionary<long, List<Letter>> mailboxes = new Dictionary<long, List<Letter>>();

        // The answer to a chat/ path, or null for any other path.
        public static byte[] Answer(HttpListenerRequest request, string path)
        {
            if (!path.StartsWith("chat/")) return null;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            long user, room;
            long.TryParse(request.QueryString["user"], out user);
            long.TryParse(request.QueryString["room"], out room);
            lock (users) return Encoding.UTF8.GetBytes(Run(path.Substring("chat/".Length), user, room, body));
        }

        static string Run(string call, long user, long room, string body)
        {
            if (call == "login")
            {
                users[++lastUserId] = body;
                mailboxes[lastUserId] = new List<Letter>();
                return lastUserId.ToString();
            }
            if (!users.ContainsKey(user)) return "not logged in";
            List<long> members;
            if (!rooms.TryGetValue(room, out members)) members = new List<long>();
            switch (call)
            {
                case "logout":
                    foreach (List<long> list in rooms.Values) list.Remove(user);
                    users.Remove(user);
                    mailboxes.Remove(user);
                    return "ok";
                case "enter":
                    if (!members.Contains(user)) members.Add(user);
                    rooms[room] = members;
                    return "ok";
                case "leave":
                    return members.Remove(user) ? "ok" : "not in room";
                case "send":
                    if (!members.Contains(user)) return "not in room";
                    foreach (long member in members)
                        if (member != user) mailboxes[member].Add(new Letter { Room = room, Sender = user, Name = users[user], Text = body });
                    return "ok";
                case "receive":
                    string letters = JsonSerializer.Serialize(mailboxes[user]);
                    mailboxes[user].Clear();
                    return letters;
            }
            return "unknown call: " + call;
        }
    }
}
