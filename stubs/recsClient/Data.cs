// Stand-in for the call-recording system's client library (com.selraren.Data), which is not part
// of this project: a host of the recording system with its probes, ports and channels, kept up to
// date from the lines its server sends (see HostService.cs for the wire).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using com.selraren.recsClient;

namespace com.selraren.Data
{
    public class Host
    {
        private List<Probe> probes = new List<Probe>();
        private TcpClient client;
        private StreamReader reader;

        public Host(string name, int port)
        {
            Name = name;
            Port = port;
        }

        public string Name { get; private set; }
        public int Port { get; private set; }

        public Probe[] Probes
        {
            get { lock (probes) { return probes.ToArray(); } }
        }

        /// <summary>
        /// Connects, reads the server's replay up to its end applying it to Probes, and returns
        /// whether it got there.
        /// </summary>
        public bool connect()
        {
            try
            {
                open();
                string line;
                while ((line = readLine()) != null)
                {
                    if (line == "sync")
                    {
                        return true;
                    }
                    apply(line);
                }
                return false;
            }
            finally
            {
                close();
            }
        }

        internal void open()
        {
            client = new TcpClient();
            client.Connect(Name, Port);
            reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
        }

        internal string readLine()
        {
            return reader.ReadLine();
        }

        internal void close()
        {
            TcpClient c = client;
            if (c != null)
            {
                c.Close();
            }
        }

        private Probe findProbe(string name)
        {
            return probes.Find(p => p.Name == name);
        }

        /// <summary>
        /// Applies one line of the wire to this host and gives back the event it makes, or null for
        /// a line that names something not announced before or does not parse.
        /// </summary>
        internal Action<HostService> apply(string line)
        {
            string[] f = line.Split('\t');
            try
            {
                lock (probes)
                {
                    Probe probe = findProbe(f[1]);
                    switch (f[0])
                    {
                        case "probe":
                            if (f[2] == "present")
                            {
                                if (probe == null)
                                {
                                    probe = new Probe(this, f[1]);
                                    probes.Add(probe);
                                }
                                return s => s.OnProbeAdded(this, probe);
                            }
                            if (f[2] == "missing" && probes.Remove(probe))
                            {
                                return s => s.OnProbeRemoved(this, probe);
                            }
                            return null;

                        case "port":
                            if (probe == null || (f[4] != "active" && f[4] != "inactive"))
                            {
                                return null;
                            }
                            Port port = probe.getOrAddPort(f[2]);
                            port.PortName = f[3];
                            port.Activated = f[4] == "active";
                            List<Channel> channels = new List<Channel>();
                            foreach (string name in f[5].Split(','))
                            {
                                channels.Add(new Channel(name));
                            }
                            port.Channels = channels.ToArray();
                            if (port.Activated)
                            {
                                return s => s.OnPortActivated(this, probe, port);
                            }
                            return s => s.OnPortDeactivated(this, probe, port);

                        case "call":
                            Port callPort = probe == null ? null : Array.Find(probe.Ports, p => p.Name == f[2]);
                            Channel channel = callPort == null ? null : Array.Find(callPort.Channels, c => c.Name == f[3]);
                            if (channel == null)
                            {
                                return null;
                            }
                            Call call = new Call();
                            call.Channel = channel;
                            call.Uid = ulong.Parse(f[4]);
                            call.Active = f[5] == "1";
                            call.Connected = f[6] == "1";
                            call.Origination = (QueueLineState.Origination)Enum.Parse(typeof(QueueLineState.Origination), f[7]);
                            QueueLineState.CallState callState = (QueueLineState.CallState)Enum.Parse(typeof(QueueLineState.CallState), f[8]);
                            call.CallingPartyNumber = f[9];
                            call.CallingPartyName = f[10];
                            call.CalledPartyNumber = f[11];
                            call.CalledPartyName = f[12];
                            return s => s.OnCallChanged(this, probe, callPort, call, callState);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }

    public class Probe
    {
        private List<Port> ports = new List<Port>();

        public Probe(Host host, string name)
        {
            Host = host;
            Name = name;
        }

        public string Name { get; private set; }
        public Host Host { get; private set; }

        public Port[] Ports
        {
            get { return ports.ToArray(); }
        }

        internal Port getOrAddPort(string name)
        {
            Port port = ports.Find(p => p.Name == name);
            if (port == null)
            {
                port = new Port(this, name);
                ports.Add(port);
            }
            return port;
        }
    }

    public class Port
    {
        public Port(Probe probe, string name)
        {
            Probe = probe;
            Name = name;
            Channels = new Channel[0];
        }

        public string Name { get; private set; }
        public string PortName { get; set; }
        public bool Activated { get; set; }
        public Channel[] Channels { get; set; }
        public Probe Probe { get; private set; }
    }

    public class Channel
    {
        public Channel(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
