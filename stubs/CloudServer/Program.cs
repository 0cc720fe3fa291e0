// The local cloud stand-in server for the services that can't be had here (Azure, Dropbox, Salesforce).
// One HttpListener on 127.0.0.1; each service part serves only the requests the project sends, from files under
// the data folder given at the start: CloudServer.exe <port> <data folder>. Each part is one file beside this one
// and owns the path prefix it answers (see Parts).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace CloudServer
{
    public static class Program
    {
        // A part answers a request and returns true, or returns false when the request is not its own.
        private static readonly Func<HttpListenerContext, string, bool>[] Parts =
        {
            Dropbox.Serve,
            Azure.Serve,
            Salesforce.Serve,
        };

        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            string strDataFolder = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(strDataFolder);
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/ with data in " + strDataFolder);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Task.Run(() => Serve(context, strDataFolder));
            }
        }

        private static void Serve(HttpListenerContext context, string strDataFolder)
        {
            try
            {
                foreach (Func<HttpListenerContext, string, bool> part in Parts)
                {
                    if (part(context, strDataFolder))
                    {
                        return;
                    }
                }
                Reply(context, 404, "text/plain", "Not served: " + context.Request.Url.PathAndQuery);
            }
            catch (Exception ex)
            {
                try
                {
                    Reply(context, 500, "text/plain", ex.ToString());
                }
                catch (Exception)
                {
                }
            }
        }

        public static string ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        public static void Reply(HttpListenerContext context, int nStatus, string strContentType, string strBody)
        {
            Reply(context, nStatus, strContentType, Encoding.UTF8.GetBytes(strBody ?? ""));
        }

        public static void Reply(HttpListenerContext context, int nStatus, string strContentType, byte[] body)
        {
            context.Response.StatusCode = nStatus;
            context.Response.ContentType = strContentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
