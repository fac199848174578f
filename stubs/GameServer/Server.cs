// Stand-in for the game's server: the HTTP listener on 127.0.0.1 that decodes each ExchangeData,
// dispatches its path to a handler and answers with the handler's reply or refusal; it also carries the chat
// service's chat/ paths (ChatHandlers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public delegate object Handler(Call call);

    /// <summary>A refusal: its message goes back to the game as the server's error message.</summary>
    public class Refusal : Exception
    {
        public Refusal(string message) : base(message) { }
    }

    /// <summary>One request: its path, arguments and the signed-in account.</summary>
    public class Call
    {
        public string Path;
        public string Session;
        public ExchangeBody Body;
        public Store Store;
        public Tables Tables;
        public string NewSession;

        public T Arg<T>(int index) { return Body.Arg<T>(index); }

        public User User
        {
            get
            {
                User user = Session == null ? null : Store.FindUser(Session);
                if (user == null) throw new Refusal("请先登录");
                return user;
            }
        }

        public RoleData Role
        {
            get
            {
                RoleData role = Store.FindRole(User._id);
                if (role == null) throw new Refusal("角色不存在");
                return role;
            }
        }
    }

    public class Server
    {
        public const int DefaultPort = 18080;

        // The dispatch table: "api/area/Method" -> handler. Each area's file adds its own.
        public static readonly Dictionary<string, Handler> Handlers = new Dictionary<string, Handler>();

        static Server()
        {
            LoginHandlers.Register(Handlers);
            ShopHandlers.Register(Handlers);
            FightHandlers.Register(Handlers);
            SocialHandlers.Register(Handlers);
            CardsHandlers.Register(Handlers);
            EventsHandlers.Register(Handlers);
            ModesHandlers.Register(Handlers);
            SettingsHandlers.Register(Handlers);
            EventsHandlers.SendTasks(Handlers);
        }

        public string Url;
        public Store Store;
        public Tables Tables;
        private HttpListener listener;

        public static Server Start(int port, string dataFolder, string resFolder)
        {
            Server server = new Server();
            server.Url = "http://127.0.0.1:" + port + "/";
            server.Store = Store.Open(dataFolder ?? Path.Combine(Path.GetTempPath(), "GameServer"));
            server.Tables = new Tables(resFolder ?? Tables.FindResControl());
            server.listener = new HttpListener();
            server.listener.Prefixes.Add(server.Url);
            server.listener.Start();
            Thread thread = new Thread(server.Listen) { IsBackground = true, Name = "GameServer" };
            thread.Start();
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); }
                finally { context.Response.Close(); }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.Trim('/');
            byte[] chat = ChatHandlers.Answer(context.Request, path);
            if (chat != null) { Write(context, chat); return; }
            if (context.Request.HttpMethod == "GET")
            {
                // LoginMediator.CheckServer reads "bool,message".
                if (path == "api/user/IsGameStart") { Write(context, Encoding.UTF8.GetBytes("\"true,ok\"")); return; }
                // The SDKs' orders and sign-in checks: nothing is paid or signed in here. An order (a path ending in Trade) is
                // refused as the controls read it (respCode other than "200"); a sign-in check by its state code
                // (UC signs in on 1, ZhuoDong on 0) and its "state" key (VIVO signs in on a reply without "stat").
                if (path.StartsWith("api/sdk/", System.StringComparison.OrdinalIgnoreCase))
                {
                    string refusal = path.EndsWith("Trade", System.StringComparison.OrdinalIgnoreCase)
                        ? "{\"respCode\":\"402\",\"respMsg\":\"" + ShopHandlers.Unpaid + "\"}"
                        : "{\"state\":{\"code\":-1,\"msg\":\"登录验证失败\"}}";
                    Write(context, Encoding.UTF8.GetBytes(refusal));
                    return;
                }
                byte[] file = SettingsHandlers.Resource(Tables, path);
                if (file != null) { Write(context, file); return; }
                context.Response.StatusCode = 404;
                return;
            }
            MemoryStream input = new MemoryStream();
            context.Request.InputStream.CopyTo(input);
            ExchangeData request = ExchangeBody.FromBytes<ExchangeData>(input.ToArray());
            ExchangeData reply = new ExchangeData { header = new DataHeader { path = path, ticks = DateTime.UtcNow.Ticks } };
            lock (Store)
            {
                Call call = new Call
                {
                    Path = path,
                    Session = request.header == null ? null : request.header.session,
                    Body = request.body == null || request.body.Length == 0 ? new ExchangeBody() : ExchangeBody.FromBytes<ExchangeBody>(request.body),
                    Store = Store,
                    Tables = Tables
                };
                Handler handler;
                if (!Handlers.TryGetValue(path, out handler))
                {
                    reply.header.result = ExchangeResult.ServerError;
                    reply.header.message = "未知请求: " + path;
                }
                else
                {
                    try
                    {
                        reply.body = ExchangeBody.PackObject(handler(call));
                        reply.header.session = call.NewSession;
                        Store.Save();
                    }
                    catch (Refusal refusal)
                    {
                        reply.header.result = ExchangeResult.ServerError;
                        reply.header.message = refusal.Message;
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("GameServer " + path + ": " + e);
                        reply.header.result = ExchangeResult.ServerError;
                        reply.header.message = "服务器错误";
                    }
                }
            }
            Write(context, ExchangeBody.ToBytes(reply));
        }

        private static void Write(HttpListenerContext context, byte[] bytes)
        {
            context.Response.StatusCode = 200;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
