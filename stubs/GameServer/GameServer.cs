// Stand-in for the game's web server: accounts, sessions, friends and promo codes kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

// Replies: '1' then the payload, or '0' then the error text.
public class GameServer : IDisposable {
  // Promo code -> payload: "coins<n>", "tokens<n>" or "cards<card id>" (addFriendName.OnPromoCodeNum).
  public static readonly Dictionary<string, string> PromoCodes = new Dictionary<string, string> {
    { "BACK", "coins500" }, { "GIFT", "coins150" },
    { "WHEEL", "tokens3" }, { "SPIN", "tokens1" },
    { "CARD", "cards176" },
  };

  class Account {
    public string Email, Password, Name;
    public HashSet<Account> Friends = new HashSet<Account>();
    public HashSet<string> Codes = new HashSet<string>();
  }

  readonly List<Account> _accounts = new List<Account>();
  readonly Dictionary<string, Account> _sessions = new Dictionary<string, Account>();
  readonly HttpListener _listener = new HttpListener();

  public string Url { get; private set; }

  // Port 0 takes a free port. Requests are answered one at a time on a background thread.
  public static GameServer Start(int port) {
    if (port == 0) {
      TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
    }
    GameServer server = new GameServer { Url = "http://127.0.0.1:" + port + "/main/" };
    server._listener.Prefixes.Add(server.Url);
    server._listener.Start();
    new Thread(server.Loop) { IsBackground = true }.Start();
    return server;
  }

  public void Dispose() {
    _listener.Close();
  }

  void Loop() {
    try {
      while (true) {
        HttpListenerContext ctx = _listener.GetContext();
        NameValueCollection form;
        using (StreamReader reader = new StreamReader(ctx.Request.InputStream))
          form = HttpUtility.ParseQueryString(reader.ReadToEnd());
        Account me;
        _sessions.TryGetValue(ctx.Request.QueryString["PHPSESSID"] ?? "", out me);
        string endpoint = ctx.Request.Url.AbsolutePath.Substring("/main/".Length).Trim('/');
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        ctx.Response.Close(Encoding.UTF8.GetBytes(Answer(endpoint, form, me)), false);
      }
    } catch (HttpListenerException) {
    } catch (ObjectDisposedException) {
    }
  }

  Account Find(Func<Account, bool> match) {
    return _accounts.FirstOrDefault(match);
  }

  string Answer(string endpoint, NameValueCollection f, Account me) {
    Account acc;
    switch (endpoint) {
      case "register":
        if (string.IsNullOrEmpty(f["account"]) || string.IsNullOrEmpty(f["password"]) || string.IsNullOrEmpty(f["name"]))
          return "0Please fill in every field";
        if (Find(a => a.Email == f["account"]) != null)
          return "0This e-mail address is already used";
        if (Find(a => a.Name == f["name"]) != null)
          return "0This name is already used";
        _accounts.Add(new Account { Email = f["account"], Password = f["password"], Name = f["name"] });
        return "1";
      case "login":
        acc = Find(a => a.Email == f["account"] && a.Password == f["password"]);
        if (acc == null)
          return "0Wrong e-mail or password, please retry.";
        string sid = Guid.NewGuid().ToString("N");
        _sessions[sid] = acc;
        return "1" + sid + "|" + acc.Name;
      case "recover":
        return Find(a => a.Email == f["email"]) != null ? "1" : "0We do not know this e-mail address, please check it.";
      case "fbmail":
        return "1";
    }
    if (me == null)
      return "0Please sign in first";
    switch (endpoint) {
      case "addf":
        acc = Find(a => a.Name == f["u"]);
        if (acc == null || acc == me)
          return "0Unknown player";
        return me.Friends.Add(acc) ? "1" : "0Already in your friends";
      case "numf":
        return "1" + me.Friends.Count;
      case "extlistf":
        return "1" + _accounts.Count(a => a.Friends.Contains(me));
      case "promocode":
        string gift;
        if (!PromoCodes.TryGetValue(f["code"] ?? "", out gift))
          return "0Wrong code";
        return me.Codes.Add(f["code"]) ? "1" + gift : "0Already added";
      case "cpw":
        if (me.Password != f["a"] || string.IsNullOrEmpty(f["b"]))
          return "0Wrong password";
        me.Password = f["b"];
        return "1";
    }
    return "0Unknown request";
  }
}
