// Stand-in for the COM port and the PIC programmer on it, compiled in off Windows (see README):
// Mono's SerialPort opens no pseudo-terminal and never raises DataReceived. One port, COM1; what is
// written goes to the Programmer beside this file, and its answers wait here to be read, with
// DataReceived raised from a thread of its own while unread bytes wait, as a real port does.
using System.Collections.Generic;
using System.Threading;

namespace System.IO.Ports
    {
    public class SerialPort
        {
        readonly Queue<byte> input = new Queue<byte>();
        readonly Programmer programmer = new Programmer();
        Thread eventThread;
        bool isOpen;

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        /// <summary>
        /// Defaults to 0 in this stub, so a Read with no byte waiting times out at once unless this
        /// is set; .NET defaults to InfiniteTimeout.
        /// </summary>
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public bool DtrEnable { get; set; }
        public event SerialDataReceivedEventHandler DataReceived;

        public static string[] GetPortNames()
            {
            // Always this one fixed name, unlike .NET, which lists the ports the machine has.
            return new[] { "COM1" };
            }

        public void Open()
            {
            if (PortName != "COM1") throw new IOException("The port '" + PortName + "' does not exist.");
            lock (input)
                {
                input.Clear();
                isOpen = true;
                eventThread = new Thread(RaiseDataReceived) { IsBackground = true };
                eventThread.Start();
                }
            }

        public void Close()
            {
            lock (input)
                {
                isOpen = false;
                Monitor.PulseAll(input);
                }
            }

        public int BytesToRead
            {
            get
                {
                lock (input)
                    {
                    CheckOpen();
                    return input.Count;
                    }
                }
            }

        public void Write(byte[] buffer, int offset, int count)
            {
            lock (input)
                {
                CheckOpen();
                foreach (byte b in programmer.Take(buffer, offset, count)) input.Enqueue(b);
                Monitor.PulseAll(input);
                }
            }

        public int Read(byte[] buffer, int offset, int count)
            {
            lock (input)
                {
                CheckOpen();
                while (count > 0 && input.Count == 0)
                    {
                    if (!Monitor.Wait(input, ReadTimeout)) throw new TimeoutException();
                    CheckOpen();
                    }
                int n = Math.Min(count, input.Count);
                for (int i = 0; i < n; i++) buffer[offset + i] = input.Dequeue();
                return n;
                }
            }

        void CheckOpen()
            {
            if (!isOpen) throw new InvalidOperationException("The port is closed.");
            }

        void RaiseDataReceived()
            {
            while (true)
                {
                lock (input)
                    {
                    while (isOpen && eventThread == Thread.CurrentThread && input.Count == 0) Monitor.Wait(input);
                    if (!isOpen || eventThread != Thread.CurrentThread) return;
                    }
                SerialDataReceivedEventHandler handler = DataReceived;
                // Passes null event arguments, unlike .NET, which gives a
                // SerialDataReceivedEventArgs naming the event type.
                if (handler != null) handler(this, null);
                }
            }
        }
    }
