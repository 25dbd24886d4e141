// Stand-in for the game's backend server (a Parse-style REST server): users with sign-up, log-in by session token, log-out and their fields, and the stored objects (classes/<Name>: create, query by equal fields, update), all kept in memory on 127.0.0.1; every answer carries a Date header, which the game's server time is read from (GET <base>/time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace ParseServer
{
	public static class LocalParseServer
	{
		private static readonly object Sync = new object();
		private static readonly Dictionary<string, JsonObject> Users = new Dictionary<string, JsonObject>();
		private static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
		private static readonly Dictionary<string, Dictionary<string, JsonObject>> Classes = new Dictionary<string, Dictionary<string, JsonObject>>();
		private static HttpListener _listener;
		private static string _basePath;

		// Starts the server for a URL such as http://127.0.0.1:5057/parse, unless it is not on this machine or its port is taken.
		public static bool TryStart(string url)
		{
			var uri = new Uri(url);
			if (_listener != null || !uri.IsLoopback || IsListening(uri.Port))
			{
				return false;
			}

			Start(uri.Port, uri.AbsolutePath);
			return true;
		}

		public static void Start(int port, string basePath = "/parse")
		{
			_basePath = basePath.TrimEnd('/');
			_listener = new HttpListener();
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "LocalParseServer" }.Start(_listener);
		}

		private static bool IsListening(int port)
		{
			try
			{
				using (var client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, port);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}

		private static void Serve(object state)
		{
			var listener = (HttpListener) state;
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}

				try
				{
					Answer(context);
				}
				catch (Exception)
				{
					// the client went away before the answer was written
				}
			}
		}

		private static void Answer(HttpListenerContext context)
		{
			JsonNode result;
			int status;
			try
			{
				var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				lock (Sync)
				{
					status = Route(context.Request, body.Length > 0 ? JsonNode.Parse(body).AsObject() : new JsonObject(), out result);
				}
			}
			catch (Exception e)
			{
				status = Error(400, 107, e.Message, out result);
			}

			var bytes = Encoding.UTF8.GetBytes(result.ToJsonString());
			var response = context.Response;
			response.StatusCode = status;
			response.ContentType = "application/json";
			response.Headers["Date"] = DateTime.UtcNow.ToString("r");
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		/// <summary>
		/// Parse Server answers 403 unauthorized to a request without an X-Parse-Application-Id
		/// header; this stub reads neither an application id nor a key, and it tells requests apart
		/// only by the session token header, the path and the method.
		/// </summary>
		private static int Route(HttpListenerRequest request, JsonObject data, out JsonNode result)
		{
			var path = request.Url.AbsolutePath;
			var parts = (path.StartsWith(_basePath) ? path.Substring(_basePath.Length) : path).Trim('/').Split('/');
			string userId;
			Sessions.TryGetValue(request.Headers["X-Parse-Session-Token"] ?? string.Empty, out userId);
			var route = request.HttpMethod + " " + parts[0] + (parts.Length > 1 ? "/" : string.Empty) + (parts.Length > 2 ? "/" : string.Empty);

			switch (route)
			{
				case "GET time":
					result = new JsonObject { ["iso"] = DateTime.UtcNow.ToString("o") };
					return 200;
				case "POST users":
					return SignUp(data, out result);
				// Parse Server also takes POST login with the credentials in the JSON body; this
				// stub routes only GET, with username and password read from the query string.
				case "GET login":
					return LogIn(request.QueryString["username"], request.QueryString["password"], out result);
				case "POST logout":
					Sessions.Remove(request.Headers["X-Parse-Session-Token"] ?? string.Empty);
					result = new JsonObject();
					return 200;
				case "GET users/":
					if (parts[1] != "me" || userId == null)
					{
						return Error(400, 209, "Invalid session token", out result);
					}

					result = PublicUser(Users[userId]);
					result["sessionToken"] = request.Headers["X-Parse-Session-Token"];
					return 200;
				case "PUT users/":
					if (userId != parts[1])
					{
						return Error(400, 206, "Cannot modify user " + parts[1] + ".", out result);
					}

					if (data.ContainsKey("username") && FindUser((string) data["username"]) is JsonObject other && other != Users[userId])
					{
						return Error(400, 202, "Account already exists for this username.", out result);
					}

					return Update(Users[userId], data, out result);
				case "POST classes/":
					var created = Stamp(new JsonObject(), data);
					created["createdAt"] = created["updatedAt"].DeepClone();
					Class(parts[1])[(string) created["objectId"]] = created;
					result = new JsonObject { ["objectId"] = created["objectId"].DeepClone(), ["createdAt"] = created["createdAt"].DeepClone() };
					return 201;
				case "GET classes/":
					var where = JsonNode.Parse(request.QueryString["where"] ?? "{}").AsObject();
					// Only plain equality is matched: Parse Server's where also takes operators
					// such as $gt, $in or $exists, which here match only a field holding that very
					// object. All matches are returned, where Parse Server gives 100 unless a
					// limit is sent.
					var found = Class(parts[1]).Values
						.Where(o => where.All(w => o.ContainsKey(w.Key) && JsonNode.DeepEquals(o[w.Key], w.Value)))
						.Select(o => o.DeepClone());
					result = new JsonObject { ["results"] = new JsonArray(found.ToArray()) };
					return 200;
				case "PUT classes//":
					JsonObject item;
					if (!Class(parts[1]).TryGetValue(parts[2], out item))
					{
						return Error(404, 101, "Object not found.", out result);
					}

					return Update(item, data, out result);
				default:
					return Error(404, 404, "No route " + request.HttpMethod + " " + path, out result);
			}
		}

		private static int SignUp(JsonObject data, out JsonNode result)
		{
			var name = (string) data["username"];
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty((string) data["password"]))
			{
				return Error(400, 200, "username and password are required", out result);
			}

			if (FindUser(name) != null)
			{
				return Error(400, 202, "Account already exists for this username.", out result);
			}

			var user = Stamp(new JsonObject(), data);
			user["createdAt"] = user["updatedAt"].DeepClone();
			Users[(string) user["objectId"]] = user;
			result = new JsonObject { ["objectId"] = user["objectId"].DeepClone(), ["createdAt"] = user["createdAt"].DeepClone(), ["sessionToken"] = NewSession(user) };
			return 201;
		}

		private static int LogIn(string name, string password, out JsonNode result)
		{
			var user = FindUser(name);
			if (user == null || (string) user["password"] != password)
			{
				return Error(404, 101, "Invalid username/password.", out result);
			}

			result = PublicUser(user);
			result["sessionToken"] = NewSession(user);
			return 200;
		}

		private static int Update(JsonObject target, JsonObject data, out JsonNode result)
		{
			data.Remove("objectId");
			data.Remove("createdAt");
			// Parse Server applies operation objects such as {"__op":"Increment","amount":1} to
			// the stored field; here Stamp copies the operation object in as the field's new
			// value.
			Stamp(target, data);
			result = new JsonObject { ["updatedAt"] = target["updatedAt"].DeepClone() };
			return 200;
		}

		// Copies the fields in, gives a new object its id and notes the time of the change.
		private static JsonObject Stamp(JsonObject target, JsonObject data)
		{
			foreach (var field in data.ToList())
			{
				target[field.Key] = field.Value == null ? null : field.Value.DeepClone();
			}

			if (!target.ContainsKey("objectId"))
			{
				target["objectId"] = Guid.NewGuid().ToString("N").Substring(0, 10);
			}

			target["updatedAt"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
			return target;
		}

		private static JsonObject FindUser(string name)
		{
			return Users.Values.FirstOrDefault(u => (string) u["username"] == name);
		}

		private static JsonObject PublicUser(JsonObject user)
		{
			var copy = user.DeepClone().AsObject();
			copy.Remove("password");
			return copy;
		}

		private static string NewSession(JsonObject user)
		{
			var token = "r:" + Guid.NewGuid().ToString("N");
			Sessions[token] = (string) user["objectId"];
			return token;
		}

		private static Dictionary<string, JsonObject> Class(string name)
		{
			Dictionary<string, JsonObject> objects;
			if (!Classes.TryGetValue(name, out objects))
			{
				Classes[name] = objects = new Dictionary<string, JsonObject>();
			}

			return objects;
		}

		private static int Error(int status, int code, string message, out JsonNode result)
		{
			result = new JsonObject { ["code"] = code, ["error"] = message };
			return status;
		}
	}
}
