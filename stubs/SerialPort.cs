// Stand-in for System.IO.Ports.SerialPort, compiled into the program when not on Windows: Mono's
// cannot open a pseudo-terminal (its modem-line ioctls fail) and never raises DataReceived.
// It reads and writes the device path named by PortName, in raw mode, keeps what it reads in an
// input buffer of ReadBufferSize bytes like .NET's, raises DataReceived on a thread of its own, and
// throws TimeoutException once ReadTimeout has passed. GetPortNames lists the DeviceIDs in the file
// named by STUB_SERIAL_PORTS. Only the members that TaldaRix and SerialDevice call are here.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
    public class SerialPort : IDisposable
    {
        private const int ReadBufferSize = 4096;
        private const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, TCIFLUSH = 0;

        private readonly List<byte> _buffer = new List<byte>();
        private readonly AutoResetEvent _dataArrived = new AutoResetEvent(false);
        private volatile bool _open;
        private int _fd = -1;
        private Thread _reader;

        public SerialPort()
        {
            ReadTimeout = -1;
        }

        public event SerialDataReceivedEventHandler DataReceived;

        public string PortName { get; set; }
        /// <summary>
        /// These settings, with Parity, DataBits, StopBits and Handshake, are kept but never
        /// applied to the device, unlike .NET, which sets them on the port in Open; BaudRate and
        /// DataBits also start at 0 here instead of .NET's 9600 and 8.
        /// </summary>
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }
        public int ReadTimeout { get; set; }

        public bool IsOpen
        {
            get { return _open; }
        }

        public int BytesToRead
        {
            get { lock (_buffer) { return _buffer.Count; } }
        }

        public static string[] GetPortNames()
        {
            string file = Environment.GetEnvironmentVariable("STUB_SERIAL_PORTS");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return new string[0];
            }
            return File.ReadAllLines(file).Where(l => l.Length > 0).Select(l => l.Split('\t')[0]).ToArray();
        }

        public void Open()
        {
            // Opening a port that is already open is not refused here, unlike .NET, which throws
            // InvalidOperationException; a second descriptor and a second pair of threads are
            // started instead.
            int fd = open(PortName, O_RDWR | O_NOCTTY | O_NONBLOCK);
            if (fd < 0)
            {
                throw new IOException("The port '" + PortName + "' does not exist.");
            }
            byte[] termios = new byte[256];
            tcgetattr(fd, termios);
            cfmakeraw(termios);
            tcsetattr(fd, 0, termios);
            tcflush(fd, TCIFLUSH);
            _fd = fd;
            _buffer.Clear();
            _open = true;
            _reader = new Thread(ReadLine) { IsBackground = true, Name = "SerialPort " + PortName };
            _reader.Start();
            new Thread(RaiseDataReceived) { IsBackground = true }.Start();
        }

        public void Close()
        {
            if (_open)
            {
                _open = false;
                _reader.Join();
                close(_fd);
                _dataArrived.Set();
                lock (_buffer) { Monitor.PulseAll(_buffer); }
            }
        }

        public void Dispose()
        {
            Close();
        }

        public void DiscardInBuffer()
        {
            // Nothing checks that the port is open, unlike .NET, which throws
            // InvalidOperationException on a closed port.
            lock (_buffer)
            {
                tcflush(_fd, TCIFLUSH);
                _buffer.Clear();
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            CheckOpen();
            while (count > 0)
            {
                int written = (int)write(_fd, buffer.Skip(offset).Take(count).ToArray(), (IntPtr)count);
                if (written < 0)
                {
                    Thread.Sleep(1);
                    continue;
                }
                offset += written;
                count -= written;
            }
        }

        public int ReadByte()
        {
            lock (_buffer)
            {
                WaitFor(() => _buffer.Count > 0);
                byte b = _buffer[0];
                _buffer.RemoveAt(0);
                return b;
            }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            lock (_buffer)
            {
                WaitFor(() => _buffer.Count > 0);
                int n = Math.Min(count, _buffer.Count);
                _buffer.CopyTo(0, buffer, offset, n);
                _buffer.RemoveRange(0, n);
                return n;
            }
        }

        /// <summary>
        /// Returns the text before value and consumes both; on a timeout the text read so far
        /// stays in the buffer, as with .NET.
        /// </summary>
        public string ReadTo(string value)
        {
            // The text is always ASCII here, as the stub has no Encoding property; an empty value
            // returns an empty string at once, whereas .NET throws ArgumentException.
            byte[] end = Encoding.ASCII.GetBytes(value);
            lock (_buffer)
            {
                int index = -1;
                WaitFor(() => (index = IndexOf(end)) >= 0);
                string text = Encoding.ASCII.GetString(_buffer.GetRange(0, index).ToArray());
                _buffer.RemoveRange(0, index + end.Length);
                return text;
            }
        }

        private int IndexOf(byte[] end)
        {
            for (int i = 0; i + end.Length <= _buffer.Count; i++)
            {
                int j = 0;
                while (j < end.Length && _buffer[i + j] == end[j])
                {
                    j++;
                }
                if (j == end.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Waits, holding the buffer's lock, until ready is true or ReadTimeout passes.</summary>
        private void WaitFor(Func<bool> ready)
        {
            CheckOpen();
            DateTime limit = ReadTimeout < 0 ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(ReadTimeout);
            while (!ready())
            {
                TimeSpan left = limit - DateTime.Now;
                if (left <= TimeSpan.Zero)
                {
                    throw new TimeoutException("The operation has timed out.");
                }
                Monitor.Wait(_buffer, left > TimeSpan.FromSeconds(1) ? TimeSpan.FromSeconds(1) : left);
                CheckOpen();
            }
        }

        private void CheckOpen()
        {
            if (!_open)
            {
                throw new InvalidOperationException("The port is closed.");
            }
        }

        private void ReadLine()
        {
            byte[] chunk = new byte[ReadBufferSize];
            while (_open)
            {
                int n = (int)read(_fd, chunk, (IntPtr)chunk.Length);
                if (n <= 0)
                {
                    Thread.Sleep(1);
                    continue;
                }
                lock (_buffer)
                {
                    // Like a full driver buffer, bytes that do not fit are lost.
                    _buffer.AddRange(chunk.Take(Math.Min(n, ReadBufferSize - _buffer.Count)));
                    Monitor.PulseAll(_buffer);
                }
                _dataArrived.Set();
            }
        }

        private void RaiseDataReceived()
        {
            // Every event reports SerialData.Chars, unlike .NET, which reports SerialData.Eof when
            // an end-of-file character arrives.
            object args = typeof(SerialDataReceivedEventArgs).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0]
                .Invoke(new object[] { SerialData.Chars });
            while (_open)
            {
                if (_dataArrived.WaitOne(100) && _open && DataReceived != null)
                {
                    DataReceived(this, (SerialDataReceivedEventArgs)args);
                }
            }
        }

        [DllImport("libc")]
        private static extern int open(string path, int flags);
        [DllImport("libc")]
        private static extern int close(int fd);
        [DllImport("libc")]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc")]
        private static extern int tcflush(int fd, int queue);
    }
}
