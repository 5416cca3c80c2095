// Stand-in for the call-recording server, which is not part of this project. It relays what it is
// given and invents nothing: "recsServer [port] [scenario file]" listens on 127.0.0.1 at port
// (20000 when not given), reads the scenario file's lines, then standard input's lines as they are
// typed (blank lines and lines beginning with # are skipped), keeps every line and sends it at once
// to every connected client. A client that connects first gets all lines kept so far, then "sync".
// It keeps serving after standard input ends, until it is stopped. The lines are described in
// stubs/recsClient/HostService.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace com.selraren.recsServer
{
    class Program
    {
        static List<string> lines = new List<string>();
        static List<StreamWriter> clients = new List<StreamWriter>();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 20000;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread acceptThread = new Thread(() => accept(listener));
            acceptThread.IsBackground = true;
            acceptThread.Start();
            Console.Error.WriteLine("recsServer listening on 127.0.0.1:" + port);

            if (args.Length > 1)
            {
                foreach (string line in File.ReadAllLines(args[1]))
                {
                    relay(line);
                }
            }
            string typed;
            while ((typed = Console.In.ReadLine()) != null)
            {
                relay(typed);
            }
            Thread.Sleep(Timeout.Infinite);
        }

        static void accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
                writer.NewLine = "\n";
                lock (clients)
                {
                    try
                    {
                        foreach (string line in lines)
                        {
                            writer.WriteLine(line);
                        }
                        writer.WriteLine("sync");
                        writer.Flush();
                        clients.Add(writer);
                    }
                    catch (IOException)
                    {
                        client.Close();
                    }
                }
            }
        }

        static void relay(string line)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                return;
            }
            lock (clients)
            {
                lines.Add(line);
                foreach (StreamWriter writer in clients.ToArray())
                {
                    try
                    {
                        writer.WriteLine(line);
                        writer.Flush();
                    }
                    catch (Exception)
                    {
                        clients.Remove(writer);
                    }
                }
            }
        }
    }
}
