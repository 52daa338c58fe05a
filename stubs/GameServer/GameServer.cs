// Stand-in for the game's web server: registrations, agreements and last scores, on localhost at the
// address that pubvar names. Registrations and agreements are kept in memory for the run and printed;
// the last scores come from SCORES_FILE, one line `email,s1,s2,s3,s4,s5,s6,spent` an e-mail.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class GameServer {

	public const string Address = "http://localhost:5080/";

	public static void Main(string[] args) {
		Start(args.Length > 0 ? args[0] : null, Console.Out);
		Console.WriteLine("listening on " + Address);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Starts answering in the background; closing the listener stops it.</summary>
	public static HttpListener Start(string scoresFile, TextWriter log) {
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(Address);
		listener.Start();
		HashSet<string> registered = new HashSet<string>();
		Task.Run(() => {
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (HttpListenerException) {
					return;
				} catch (ObjectDisposedException) {
					return;
				}
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				var form = HttpUtility.ParseQueryString(body);
				string reply;
				switch (context.Request.Url.AbsolutePath) {
				case "/saveReg":
					string email = form["xemail"];
					reply = registered.Add(email) ? "1 registered" : "-1 already registered";
					log.WriteLine("saveReg " + email + ": permit_ID=" + form["permit_ID"] + ", xname=" + form["xname"] + ", swIDcode=" + form["swIDcode"] + " -> " + reply);
					break;
				case "/setUserAgree":
					reply = "1 agreed";
					log.WriteLine("setUserAgree " + form["email"]);
					break;
				case "/getLastScore":
					reply = LastScore(scoresFile, form["email"]);
					log.WriteLine("getLastScore " + form["email"] + " -> " + reply);
					break;
				default:
					context.Response.StatusCode = 404;
					reply = "not found";
					break;
				}
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		});
		return listener;
	}

	// `s1,s2,s3,s4,s5,s6,spent` from the e-mail's line of the scores file; -1 when there is none.
	static string LastScore(string scoresFile, string email) {
		if (scoresFile != null && File.Exists(scoresFile))
			foreach (string line in File.ReadAllLines(scoresFile)) {
				string[] f = line.Trim().Split(',', 2);
				if (f.Length == 2 && f[0] == email)
					return f[1];
			}
		return "-1";
	}
}
