using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    // The servers the tests start: moto_server (S3) and the local cloud stand-in CloudServer.exe, each on a free port.
    public static class Services
    {
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return nPort;
        }

        // moto_server; the SDK's own AWS_ENDPOINT_URL_S3 points the unmodified code (and the exes it starts) at it.
        public static Process StartMoto()
        {
            int nPort = FreePort();
            Process process = Process.Start(new ProcessStartInfo("moto_server", "-p " + nPort) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            process.ErrorDataReceived += (s, e) => { };
            process.OutputDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", "http://127.0.0.1:" + nPort);
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", nPort)) break; } catch (SocketException) { Thread.Sleep(100); }
            }
            return process;
        }

        // CloudServer.exe serving the data folder; returns once it listens, strUrl its base address.
        public static Process StartCloudServer(string strDataFolder, out string strUrl)
        {
            int nPort = FreePort();
            Process server = Process.Start(new ProcessStartInfo("mono", "CloudServer.exe " + nPort + " \"" + strDataFolder + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory });
            server.StandardOutput.ReadLine();
            strUrl = "http://127.0.0.1:" + nPort;
            return server;
        }
    }
}
