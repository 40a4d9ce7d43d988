// Stand-in for the internet time server that TimeBaseView asks: answers every GET on
// http://127.0.0.1:PORT/ with <timestamp time="MICROSECONDS"/>, the current time since the Unix epoch.
using System;
using System.Net;
using System.Text;

namespace TimeServer {
	public static class Program {
		public static void Main(string[] args) {
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8123") + "/");
			listener.Start();
			Console.WriteLine("time server on " + string.Join(" ", listener.Prefixes));
			while (true) {
				HttpListenerContext context = listener.GetContext();
				long microseconds = (DateTime.UtcNow - DateTime.UnixEpoch).Ticks / 10;
				byte[] body = Encoding.UTF8.GetBytes("<timestamp time=\"" + microseconds + "\" delay=\"0\"/>");
				context.Response.ContentType = "text/xml";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}
	}
}
