#region Using clauses
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.Collections;
using System.Linq;
using System.Management;
#endregion

namespace DrariRix.Libraries
{
    public class TaldaRix
    {
        #region Constants

        //Les constantes BT_xxxxxx définissent le format des trames à envoyer au port Min USB afin d'exécuter les opérations suivantes:

        // Activer la recherche des dispositifs Bluetooth dans la portée
        private static byte[] BT_DEVICE_ENQUIRY = new byte[] { 0xAA, 0x00, 0x02, 0x21, 0x00, 0xDD };

        // Validation de fin de Recherche Bluetooth (Le dispositif Bluetooth envoie cette commande pour valider la fin de la recherche)
        private static byte[] BT_DEVICE_ENQUIRY_END = new byte[] { 0xAA, 0x00, 0x02, 0x81, 0x09, 0x74 };

        // Arrêter la recherche des dispositifs Bluetooth
        private static byte[] BT_DEVICE_ENQUIRY_STOP = new byte[] { 0xAA, 0x00, 0x01, 0x22, 0xDD };

        //Demander la connexion à un dispositif Bluetooth
        private static byte[] BT_DEVICE_CONNECT = new byte[] { 0xAA, 0x00, 0x07, 0x20 };

        //Demander la déconnexion d'un dispositif Bluetooth
        private static byte[] BT_DEVICE_DISCONNECT = new byte[] { 0xAA, 0x00, 0x02, 0x1B, 0x00, 0xE3 };
        private static byte[] BT_DEVICE_SEND_BYTE = new byte[] { 0xAA, 0x00, 0x03, 0x3A, 0x00 };
        private static byte[] BT_DEVICE_GET_DEVICE_NAME = new byte[] { 0xAA, 0x00, 0x01, 0x1F, 0xE0 };

        #endregion //Constants

        #region DataStructure

        public class DataReceivedEventArgs : EventArgs
        {
            public Device device{ set; get;}
        }

        
        public class EndOfDiscoveryEventArgs : EventArgs
        {
            public List<Device> deviceList { set; get; }
        }

        #endregion //DataStructure

        #region EventManager

        public event EventHandler<DataReceivedEventArgs> DataReceivedEventHandler;
        public event EventHandler<EndOfDiscoveryEventArgs> EndOfDiscoveryEventHandler;
        public event EventHandler InvalidFormatEventHandler;
        public event EventHandler ConnexionLostEventHandler;

        #endregion //EventManager

        #region Variables

        //liste contenant les dispositifs Bluetooth dispnobles.
        public List<Device> DeviceList;

        //Variable contenant l'equipement bluetooth actuelement connecté
        public Device BluetoothDevice;

        private Queue<byte> rxBuffer;

        //---------------------------------------------------------------

        private bool _bluetoothConnected;
        private bool _adaptorConnected;
        private bool _searchingForDevices;
        private bool _discoveryTerminated;

        //Port UART
        private SerialPort _serialPortAdapter;
        private SerialDataReceivedEventHandler dataReceivedHandler;

        //Length of the data received
        private Int32 messageLength;
        //Length of the data already received
        private Int32 messageCounter;

        #endregion //Variables

        #region Methods

        /// <summary>
        /// Picks the adapter through WMI by its USB vendor/product id; only the first matching port
        /// is used. The adaptor counts as connected only if the port actually opened. The data
        /// handler is created here but attached only when discovery starts.
        /// </summary>
        public TaldaRix()
        {
            //Update variable status
            _adaptorConnected = false;
            _bluetoothConnected = false;

            // trouver le port associé
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\CIMV2", @"SELECT * FROM Win32_SerialPort WHERE PNPDeviceID LIKE '%VID_04D8&PID_00DF%'");
            ManagementObjectCollection collection = searcher.Get();
            List<CustomSerialPort> serialPorts = new List<CustomSerialPort>();

            foreach (ManagementObject managementObject in collection)
            {
                CustomSerialPort item = new CustomSerialPort();
                item.DeviceID = managementObject.GetPropertyValue("DeviceID").ToString();
                item.PNPDeviceID = managementObject.GetPropertyValue("PNPDeviceID").ToString();
                item.Status = managementObject.GetPropertyValue("Status").ToString();

                serialPorts.Add(item);
            }

            if (serialPorts.Count > 0)
            {
                CustomSerialPort myPort = serialPorts.ElementAt(0);
                //Serial port object
                _serialPortAdapter = new SerialPort();

                //Opening min usb port connexion
                openSerialConnection(_serialPortAdapter, myPort);

                //Check if the PORT is connected
                if (_serialPortAdapter.IsOpen) { _adaptorConnected = true; }
            }

            //DataReceivedHandler
            dataReceivedHandler = new SerialDataReceivedEventHandler(DataReceivedHandler);
        }

        /// <summary>
        /// Order matters: the link is closed and discovery stopped while the port can still send,
        /// then the handler is detached before the port is closed so no event runs on a closed
        /// port.
        /// </summary>
        public void Dispose()
        {
            if (IsBluetoothConnected())
            {
                CloseConnection();
            }

            if (_searchingForDevices)
            {
                StopDiscovery();
            }

            if (_serialPortAdapter != null && _serialPortAdapter.IsOpen)
            {
                _serialPortAdapter.DataReceived -= dataReceivedHandler;
                _serialPortAdapter.DiscardInBuffer();
                _serialPortAdapter.Close();
            }
        }

        //IS ADAPTOR CONNECTED: Returns true if serial port is connected
        public bool IsSerialConnected()
        {
            return _adaptorConnected;
        }

        //IS BLUETOOTH CONNECTED: Returns true if Bluetooth is connected
        public bool IsBluetoothConnected() {
            return _bluetoothConnected;
        }



        //DISCOVER BLUETOOTH DEVICES IN RANGE: Function that starts discovery
        public void DiscoverBluetoothInRange()
        {
            //Send discovery command
            if(SendData(_serialPortAdapter, BT_DEVICE_ENQUIRY))
            {
                _searchingForDevices = true;
                _discoveryTerminated = false;
                _serialPortAdapter.DataReceived += dataReceivedHandler;
                rxBuffer = new Queue<byte>();
                DeviceList = new List<Device>();
            }
        }

        //STP DISCOVERY: Function to Stop the discover procces
        public void StopDiscovery()
        {
            // The flags are cleared first so callers see discovery as stopped even if the stop
            // command cannot be sent, and the discovery handler is detached, so later bytes are
            // left to the reads.
            _searchingForDevices = false;
            _discoveryTerminated = true;
            _serialPortAdapter.DataReceived -= dataReceivedHandler;

            //Send command to stop discover procces
            SendData(_serialPortAdapter, BT_DEVICE_ENQUIRY_STOP);
            // The stop command is sent twice, then the input is flushed after 100 ms so late
            // discovery replies do not reach later reads.
            SendData(_serialPortAdapter, BT_DEVICE_ENQUIRY_STOP);

            //Wait some time for the data to be received
            System.Threading.Thread.Sleep(100);

            //Flush the inpud buffer of the serial port
            _serialPortAdapter.DiscardInBuffer();
        }

        //CONNECT TO THE BLUETOOTH DEVICE: Method to connect to a bluetooth device with give address
        public string OpenConnection(string name)
        {
            string msg = string.Empty;

            // Looks up the device by name in the list filled during discovery; if two devices
            // share a name, the first one is used.
            BluetoothDevice = DeviceList?.Find(d => d.Name == name);

            #region OpenAPort

            if (this.BluetoothDevice == null)
            {
                msg = "Le module " + name + " est introuvable.";
                return msg;
            }

            // If the adapter port never opened, nothing is sent and the returned message stays
            // empty.
            if(IsSerialConnected())
            {

                //Send Connect command with the Bluetooth address received
                byte[] trame = new byte[11];
                BT_DEVICE_CONNECT.CopyTo(trame, 0);
                BluetoothDevice.Address.CopyTo(trame, BT_DEVICE_CONNECT.Length);

                // Checksum is 256 minus the sum of bytes 1 to 9, keeping only the low byte; the
                // leading 0xAA is left out. For example, a sum of 304 gives -48, and -48 & 0xFF =
                // 208 (0xD0).
                int checksum = 256;
                for (int i = 1; i <= 9; i++) { checksum -= trame[i]; }

                trame[10] = Convert.ToByte(checksum & 0x00FF); //Computing checksum

                if (SendData(_serialPortAdapter, trame))
                {

                    // Fixed wait before polling gives the module time to link up and start
                    // streaming; the connect call blocks for at least 3 s plus the polling below.
                    System.Threading.Thread.Sleep(3000); 
                    int timeout = 0; //timeout to wait

                    try
                    {
                        string currentTrame = string.Empty;
                        // Polls at most 101 times, each costing one or two frame reads plus 10 ms,
                        // until a frame passes Measure.IsLayoutValid; an empty string is the
                        // "nothing yet" value.
                        while(!Measure.IsLayoutValid(currentTrame.ToCharArray()) && (timeout <= 100))
                        {   
                            // Read failures are expected while the link settles, so each one just
                            // counts as an empty attempt and the loop keeps going.
                            try
                            {
                                currentTrame = GetLastTrame();
                            }
                            catch (TimeoutException)
                            {
                                currentTrame = string.Empty;
                            }
                            catch (ConnexionLost)
                            {
                                currentTrame = string.Empty;
                            }
                            catch (InvalidFormat)
                            {
                                currentTrame = string.Empty;
                            }
                            catch (InvalidInputByte)
                            {
                                currentTrame = string.Empty;
                            }
                            System.Threading.Thread.Sleep(10);
                            timeout++;
                        }
                    }
                    catch (Exception e)
                    {
                        msg = "Problème de synchronisation avec le module : " + name;
                        LogManager.Log(e.ToString());
                        if (IsBluetoothConnected())
                        {
                            CloseConnection();
                        }
                        return msg;
                    }       

                    // The loop ends with timeout at 101 when no frame was valid, so this treats the
                    // attempt limit as a failed connection and drops any half-open link.
                    if (timeout > 100)
                    {
                        //Timeout trying to connect
                        msg = "Erreur de lecture : " + name;
                        LogManager.Log("Erreur de lecture : " + name);
                        if (IsBluetoothConnected())
                        {
                            CloseConnection();
                        }
                    }
                    else
                    {
                        // Resets the frame-tracking counters used by ReadTo so the first read
                        // after connecting does not inherit counts from earlier traffic.
                        messageLength = 0;
                        messageCounter = 0;

                        //Updating the bluetooth connection status
                        _bluetoothConnected = true;

                        //Everything has contributed to establish the connection, msg containt success
                        msg = "Connecté avec succès au module " + name;
                    }
                }
            }

            #endregion //OpenAPort

            return msg;
        }

        

       


        //Méthode permettant de se déconnecter du device bluetooth que l'on a précédemment ouvert la connexion avec OpenPort()
        public void CloseConnection()
        {
            // Disconnect is re-sent for as long as bytes keep arriving, flushing each time. At
            // least one disconnect is sent, because SendData runs before the size test, and the
            // loop also ends if a send fails.
            int tailleBuffer = 0;

            if (_serialPortAdapter.IsOpen)
            {
                tailleBuffer = _serialPortAdapter.BytesToRead;
            }
            else
            {
                tailleBuffer = 0;
            }
            while(SendData(_serialPortAdapter, BT_DEVICE_DISCONNECT) && tailleBuffer > 0)
            {
                _serialPortAdapter.DiscardInBuffer();
                System.Threading.Thread.Sleep(10);

                if (_serialPortAdapter.IsOpen)
                {
                    tailleBuffer = _serialPortAdapter.BytesToRead;
                }
                else
                {
                    tailleBuffer = 0;
                }
            }

            //Update status variable
            _bluetoothConnected = false;
        }


        //Méthode permettant d'envoyer un byte sur le port bluetooth
        public bool SendDataToDevice(byte data)
        {
            if (IsBluetoothConnected())
            {
                try
                {
                    // Frame is the 5-byte prefix, the data byte and a checksum: 7 bytes. The
                    // checksum covers bytes 1 to 5 with the same 256-minus-sum rule as the connect
                    // frame.
                    byte[] outData = new byte[BT_DEVICE_SEND_BYTE.Length + 1 + 1];
                    BT_DEVICE_SEND_BYTE.CopyTo(outData, 0);
                    outData[BT_DEVICE_SEND_BYTE.Length] = data;

                    int checksum = 256;
                    for(int i = 1; i <= outData.Length-1; i++) { checksum -= outData[i];}

                    outData[outData.Length - 1] = Convert.ToByte(checksum & 0x00FF); //Computing checksum

                    return SendData(_serialPortAdapter, outData);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //Méthode permettant de recevoir une trame sous forme de chaine de caractère
        public string GetLastTrame()
        {
            // The input is discarded first, so the first ReadTo may start part-way through a
            // frame; its result is thrown away and only the second, full frame is returned.
            _serialPortAdapter.DiscardInBuffer();
            string chaine = this.ReadTo(_serialPortAdapter, this.EODF);
            chaine = this.ReadTo(_serialPortAdapter, this.EODF);

            return chaine;
        }
        public string GetTrame()
        {
            return ReadTo(_serialPortAdapter, this.EODF);
        }
        /// <summary>
        /// Turns a discovery frame into a Device. It returns null for a bad sync byte, a length
        /// mismatch, a bad checksum, any frame type other than 0x75, and the end-of-discovery
        /// frame, which only sets _discoveryTerminated.
        /// </summary>
        private Device decodeDevice(byte[] raw)
        {
            //verify the start of the frame
            if (raw[0] != 0xAA){ return null; }

            //verify that the length of the frame is compatible
            int expectedLength = raw[2] + 256 * raw[1] + 4; //count also the sync, the LSB and MSB and de checksum bytes
            if (expectedLength != raw.Length) { return null;}

            //verify checksum
            int cs = 0;
            string name = string.Empty;
            
            for (int i = 1; i < (expectedLength - 1); i++)
            {
                cs += raw[i];

                //Get the device name
                if(i > 13) { name += char.ConvertFromUtf32(raw[i]); }
            }

            

            cs %= 256;

            // The checksum byte must equal 256 minus the low byte of the sum of bytes 1 to
            // length-2.
            if ((256 - cs) != (raw[expectedLength - 1])) { return null; }

            //decode Device Search result
            if (raw[3] == 0x75)
            {
                // The six address bytes start right after the type byte and are copied in received
                // order, the same order OpenConnection sends back.
                byte[] address = new byte[6];
                address[0] = raw[4];
                address[1] = raw[5];
                address[2] = raw[6];
                address[3] = raw[7];
                address[4] = raw[8];
                address[5] = raw[9];

                if((name != null) && (address != null)){ return new Device(name, address);}

            }
            else if (raw[3] == 0x81)
            {
                if(raw[4] == 0x09)
                {
                    _discoveryTerminated = true;
                }

                //No bluetooth devices in range
                
                return null;
            }

            return null;
        }


        /// <summary>
        /// Runs on the thread that SerialPort uses for DataReceived, not on the UI thread, so any
        /// subscriber that touches controls must marshal the call. It assumes rxBuffer and
        /// DeviceList were created by DiscoverBluetoothInRange.
        /// </summary>
        private void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {

            List<byte[]> trameList = new List<byte[]>();
            SerialPort sp = (SerialPort)sender;
            byte[] rcv = new byte[sp.BytesToRead];
            sp.Read(rcv, 0, rcv.Length);

            //Add tow the received byte to the buffer queue
            Array.ForEach<byte>(rcv, x => rxBuffer.Enqueue(x));

            //Create trame according to the byte in the input buffer queue
            
            bool trameComplete = true;
            // Six bytes is the shortest command frame; the loop stops as soon as the buffered data
            // holds a partial frame and waits for more bytes.
            while (rxBuffer.Count >= 6 && trameComplete != false)
            {
                int synchroIndex = 0;
                int lengthTrame = 0;

                byte[] x = rxBuffer.ToArray();
                synchroIndex = Array.IndexOf(x, Convert.ToByte(0xAA));
                // Without a sync byte and its two length bytes, the bytes wait for more data.
                if (synchroIndex < 0 || synchroIndex + 2 >= x.Length) { break; }
                // Frame length is the 16-bit payload length plus 4 for sync, the two length bytes
                // and the checksum: for example, length bytes 0x00, 0x02 give 6.
                lengthTrame = x[synchroIndex + 2] + 256 * x[synchroIndex + 1] + 4;

                if (synchroIndex + lengthTrame <= rxBuffer.Count)
                {    
                    
                    byte[] trame = new byte[lengthTrame];

                    for (int i = 0; i < synchroIndex + lengthTrame; i++)
                    {
                        byte b = rxBuffer.Dequeue();
                        // Bytes in front of the sync byte are dequeued and dropped, so noise
                        // before 0xAA is not copied into the frame.
                        if (i >= synchroIndex)
                        {
                            trame[i - synchroIndex] = b;
                        }
                    }

                    trameList.Add(trame);
                }
                else
                {
                    trameComplete = false;
                }

            }

            //Pass the trame to the device list
            foreach (byte[] trame in trameList)
            {
                //Instanciant a data received event
                DataReceivedEventArgs args = new DataReceivedEventArgs();
                args.device = decodeDevice(trame);

                if (args.device != null)
                {
                    // The same module can answer more than once during discovery; only its first
                    // frame is kept, matched by address, but each answer still raises
                    // DataReceived.
                    if (!DeviceList.Any(d => d.Address.SequenceEqual(args.device.Address)))
                        {
                        
                    DeviceList.Add(args.device);
                    }
                    OnDataReceived(args);
                }
                

            }

            // Set by decodeDevice when the end-of-discovery frame arrives; unsubscribing here
            // stops later bytes from being parsed as discovery results.
            if (_discoveryTerminated)
            {
                _serialPortAdapter.DataReceived -= dataReceivedHandler;
                OnEndOfDiscovery(new EndOfDiscoveryEventArgs());
            }


        }

        private void flushReadBuffer(SerialPort serialPort)
        {
            byte[] flush = new byte[_serialPortAdapter.BytesToRead];
            serialPort.Read(flush, 0, _serialPortAdapter.BytesToRead);
        }

        //Methode permettant d'ouvrir la connexion avec le port série
        private void openSerialConnection(SerialPort serialPort, CustomSerialPort customSerialPort)
        {
            if (!serialPort.IsOpen)
            {
                serialPort.PortName = customSerialPort.DeviceID;
                // Port settings must match the adapter. ReadTimeout is 30 ms, so each ReadByte in
                // ReadTo gives up quickly and the callers' retry loops set the overall waiting
                // time.
                serialPort.BaudRate = 461538;
                serialPort.Parity = Parity.None;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.Handshake = Handshake.None;
                serialPort.ReadTimeout = 30;

                try
                {
                    _serialPortAdapter.Dispose();
                    _serialPortAdapter.Open();
                    _serialPortAdapter.DiscardInBuffer();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }
        }

        /// <summary>
        /// Returns false without writing when the adaptor is not connected, and also when Write
        /// throws, so callers can treat false as "not sent".
        /// </summary>
        private bool SendData(SerialPort serialPort, byte[] data)
        {
            if (IsSerialConnected())
            {
                try
                {
                    serialPort.Write(data, 0, data.Length);
                    return true;
                }
                catch(Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Read from com port till the string limit is met. The matched string is returned.
        /// </summary>
        private string ReadTo(SerialPort serialPort, string limit)
        {
            string buffer = string.Empty;

            int ch, ch1, ch2, ch3;
            // First fills exactly limit.Length characters, so the Substring check below always has
            // enough characters to compare.
            for (int i = 0; i < limit.Length; i++)
            {
                try
                {
                    ch = serialPort.ReadByte();
                    messageCounter++;
                    if (ch == 0xAA) //Catch synchro bytes
                    {

                        ch1 = serialPort.ReadByte();

                        // messageCounter counts bytes since the last frame header; a second 0xAA
                        // that falls right at messageLength ends one frame and does not start a
                        // doubled sync, so a length byte is read in its place.
                        if (ch1 == 0xAA && messageLength != messageCounter) //If the two bytes match with the 2nd expected synchro byte occur we need to check the two bytes after
                        //if messageCounter != messageLength, this means the end of the trame has been reached so even if we caught 0xAA twice
                        //this is not part of a bluetooth information trame but by a useless double synchro
                        {
                            ch2 = serialPort.ReadByte();
                        }
                        else
                        {
                            ch2 = ch1;
                        }
                        
                        ch3 = serialPort.ReadByte();

                        // Two-byte big-endian length: for example, ch2 = 0x01 and ch3 = 0x02 give
                        // 258.
                        messageLength = ch2 * 256 + ch3;
                        messageCounter = 2;

                        ch = serialPort.ReadByte();
                        messageCounter++;

                        //Till the end of the current trame, this will remove all bluetooth information trame during the measure
                        while (ch != 0x9A)
                        {
                            //Remove already processed bytes 
                            for (int read = 0; read < messageLength; ) { read += serialPort.Read(new byte[messageLength], 0, messageLength - read); }

                            ch2 = serialPort.ReadByte();
                            ch3 = serialPort.ReadByte();

                            messageLength = ch2 * 256 + ch3;
                            messageCounter = 2;

                            ch = serialPort.ReadByte();
                            messageCounter++;
                        }

                        //Series number
                        ch = serialPort.ReadByte();
                        messageCounter++;


                        //Event counter
                        ch = serialPort.ReadByte();
                        messageCounter++;


                    }
                }
                catch (Exception)
                {
                    throw new TimeoutException();
                }
                if (ch >= 0)
                {
                    buffer += char.ConvertFromUtf32(ch);
                }
                else
                {
                    throw new ConnexionLost();
                }
            }

            while (!buffer.Substring(buffer.Length - limit.Length).Equals(limit))
            {
                try
                {
                    
                    ch = serialPort.ReadByte();
                    messageCounter++;

                    if (ch == 0xAA) //Catch synchro bytes
                    {
                        // A sync byte in the middle of the text means the last character added
                        // belongs to the header, so it is removed before the adapter frame is
                        // parsed.
                        buffer = buffer.Remove(buffer.Length - 1); //Remove the char 0x0A

                        ch1 = serialPort.ReadByte();

                        // This mirrors the test in the first loop with the branches swapped: a
                        // lone 0xAA, away from a frame end, uses ch1 as the high length byte.
                        if (ch1 != 0xAA && messageLength != messageCounter) //If the two bytes match with the 2nd expected synchro byte occur, we need to check the two bytes after
                        //if messageCounter == messageLength, this means the end of the trame has been reached so even if we caught 0xAA twice
                        //this is part of a bluetooth information trame so we start with ch = ch1 skipping once the check if the two bytes match with the 2nd synchro byte
                        {
                            ch2 = ch1;
                        }
                        else
                        {
                            ch2 = serialPort.ReadByte();
                        }

                        ch3 = serialPort.ReadByte();

                        messageLength = ch2 * 256 + ch3;
                        messageCounter = 2;

                        ch = serialPort.ReadByte();
                        messageCounter++;

                        //Till the end of the current trame, this will remove all bluetooth information trame during the measure
                        while (ch != 0x9A)
                        {
                            //Remove already processed bytes 
                            for (int read = 0; read < messageLength; ) { read += serialPort.Read(new byte[messageLength], 0, messageLength - read); }

                            ch2 = serialPort.ReadByte();
                            ch3 = serialPort.ReadByte();

                            messageLength = ch2 * 256 + ch3;
                            messageCounter = 2;

                            ch = serialPort.ReadByte();
                            messageCounter++;
                        }

                        //Series number
                        ch = serialPort.ReadByte();
                        messageCounter++;


                        //Event counter
                        ch = serialPort.ReadByte();
                        messageCounter++;


                    }
                }
                catch
                {
                    throw new TimeoutException();
                }
                
                if (ch >= 0)
                {
                    buffer += char.ConvertFromUtf32(ch);
                }
                else
                {
                    throw new ConnexionLost();
                }

                //Une trame ne fait pas plus de 27 caractères 20 + 7
                if (buffer.Length >= 27)
                {
                    return string.Empty;
                }
            }

            // Trim removes terminator characters from both ends, not only the trailing match.
            return buffer.Trim(limit.ToCharArray());
        }


        /// <summary>
        /// Gets a name by briefly connecting to the device, asking for its name, then always
        /// disconnecting. The all-0xFF address is skipped and gives an empty name.
        /// </summary>
        public string getDeviceName(Device device)
        {
            string deviceName = string.Empty;
            if (!string.Concat(device.Address.Select(a => a.ToString("X2"))).Equals("FFFFFFFFFFFF"))
            {
                if (IsSerialConnected())
                {

                    //Send Connect command with the Bluetooth address received
                    byte[] trame = new byte[11];
                    BT_DEVICE_CONNECT.CopyTo(trame, 0);
                    device.Address.CopyTo(trame, BT_DEVICE_CONNECT.Length);

                    int checksum = 256;
                    for (int i = 1; i <= 9; i++) { checksum -= trame[i]; }

                    trame[10] = Convert.ToByte(checksum & 0x00FF); //Computing checksum

                    if (SendData(_serialPortAdapter, trame))
                    {

                        System.Threading.Thread.Sleep(3000); //wait for the connexion 
                        int timeout = 0; //timeout to wait

                        try
                        {
                            // Up to 1001 polls of at least 10 ms each; the name request is re-sent
                            // every 20 polls in case the module missed it while still linking.
                            while (timeout <= 1000 && deviceName == string.Empty)
                            {
                                if (timeout % 20 == 0)
                                {
                                    SendData(_serialPortAdapter, BT_DEVICE_GET_DEVICE_NAME);
                                }       
                                try
                            {
                                deviceName = findNameInBuffer();
                            }
                            catch (TimeoutException)
                            {
                                deviceName = string.Empty;
                            }
                            catch (ConnexionLost)
                            {
                                deviceName = string.Empty;
                            }
                            catch (InvalidFormat)
                            {
                                deviceName = string.Empty;
                            }
                            catch (InvalidInputByte)
                            {
                                deviceName = string.Empty;
                            }
                            System.Threading.Thread.Sleep(10);
                            timeout++;
                            }
                    }
                        catch (Exception e)
                        {
                            LogManager.Log(e.ToString());
                            CloseConnection();
                        }

                        if (timeout >= 1000)
                        {
                            //Timeout trying to connect
                            deviceName = string.Empty;

                        }

                        //No need to open a communication channel
                        CloseConnection();
                    }
                }
            }
            else
            {
                deviceName = string.Empty;
            }
            return deviceName;
        }

        /// <summary>
        /// Reads whatever is pending into the same rxBuffer the discovery handler uses, so it needs
        /// rxBuffer to have been created by DiscoverBluetoothInRange.
        /// </summary>
        private string findNameInBuffer()
        {
            List<byte[]> trameList = new List<byte[]>();
            byte[] rcv = new byte[_serialPortAdapter.BytesToRead];
            _serialPortAdapter.Read(rcv, 0, rcv.Length);

            //Add tow the received byte to the buffer queue
            Array.ForEach<byte>(rcv, x => rxBuffer.Enqueue(x));

            //Create trame according to the byte in the input buffer queue

            bool trameComplete = true;
            while (rxBuffer.Count >= 6 && trameComplete != false)
            {
                int synchroIndex = 0;
                int lengthTrame = 0;

                byte[] x = rxBuffer.ToArray();
                try
                {
                    synchroIndex = Array.IndexOf(x, Convert.ToByte(0xAA), synchroIndex + lengthTrame);
                    if ( synchroIndex >=0 && synchroIndex < x.Length + 2)
                    {
                        lengthTrame = x[synchroIndex + 2] + 256 * x[synchroIndex + 1] + 4;       
                        if (synchroIndex + lengthTrame <= rxBuffer.Count)
                        {

                            byte[] trame = new byte[lengthTrame];

                            // Dequeues the bytes in front of the sync byte along with the frame,
                            // so leading noise is dropped from the queue.
                            for (int i = 0; i < synchroIndex + lengthTrame; i++)
                            {
                                byte b = rxBuffer.Dequeue();
                                if (i >= synchroIndex)
                                {
                                    trame[i - synchroIndex] = b;
                                }
                            }
                            trameList.Add(trame);
                        }
                        else
                        {
                            trameComplete = false;
                        }
                    }
                    else
                    {
                        trameComplete = false;
                    }
                }
                catch (Exception e)
                {
                    LogManager.Log(e.ToString());
                    trameComplete = false;
                }
    }

            string name = string.Empty;

            //Pass the trame to the device list
            foreach (byte[] trame in trameList)
            {
                name = decodeDeviceName(trame);
                if(!name.Equals(string.Empty)) { return name; }
            }

            return string.Empty;

        }

        /// <summary>
        /// Accepts only frames of type 0x80 that carry 0x1F, 0x00 in bytes 4 and 5; the name is
        /// bytes 6 up to the checksum. Any other frame returns an empty string.
        /// </summary>
        private string decodeDeviceName(byte[] raw)
            {
                //verify the start of the frame
                if (raw[0] != 0xAA) { return string.Empty; }

                //verify that the length of the frame is compatible
                int expectedLength = raw[2] + 256 * raw[1] + 4; //count also the sync, the LSB and MSB and de checksum bytes
                if (expectedLength != raw.Length || raw[3] != 0x80 || raw[4] != 0x1F || raw[5] != 0x00) { return string.Empty; }

                //verify checksum
                int cs = 0;
                string name = string.Empty;

                for (int i = 1; i < (expectedLength - 1); i++)
                {
                    cs += raw[i];

                    //Get the device name
                    if (i >= 6) { name += char.ConvertFromUtf32(raw[i]); }
                }



                cs %= 256;

                if ((256 - cs) != (raw[expectedLength - 1])) { return string.Empty; }

           
                if (name != null) { return name; }
          
                else { return string.Empty; }
                   
               
            }
      

        #endregion //Methods

        //EVENT METHODS

        #region EventsMethods

        protected virtual void OnDataReceived(DataReceivedEventArgs e)
        {
            EventHandler<DataReceivedEventArgs> handler = DataReceivedEventHandler;
            if (handler != null)
            {
                handler(this,e); //fire the event
            }
        }

        /// <summary>
        /// Before the list is handed out, every nameless device is looked up through getDeviceName,
        /// which connects to it; each lookup blocks for at least 3 s on the serial event thread.
        /// </summary>
        protected virtual void OnEndOfDiscovery(EndOfDiscoveryEventArgs e)
        {
            _serialPortAdapter.DataReceived -= dataReceivedHandler;
            _searchingForDevices = false;
            foreach(Device d in DeviceList)
            {
                if (d.Name.Equals(string.Empty))
                {
                    d.Name = getDeviceName(d);
                }
            }
            e.deviceList = DeviceList;

            EventHandler<EndOfDiscoveryEventArgs> handler = EndOfDiscoveryEventHandler;
            if (handler != null)
            {
                handler(this, e); //fire the event
            }
        }

        protected virtual void OnConnexionLost(EventArgs e)
        {
            EventHandler handler = ConnexionLostEventHandler;
            if (handler != null)
            {
                handler(this, e); //fire the event
            }
        }

        protected virtual void OnInvalidFormat(EventArgs e)
        {
            EventHandler handler = InvalidFormatEventHandler;
            if (handler != null)
            {
                handler(this, e); //fire the event
            }
        }

        protected virtual void OnInvalidInputByte(EventArgs e)
        {
            EventHandler handler = InvalidFormatEventHandler;
            if (handler != null)
            {
                handler(this, e); //fire the event
            }
        }
        #endregion //EventsMethods

        #region DataStructure

        /// <summary>
        /// Terminator string that ReadTo searches for to end one measurement frame.
        /// </summary>
        private string EODF = " ";

        [Serializable()]
        public class InvalidFormat : System.Exception
        {
            public InvalidFormat() : base() { }
        }

        [Serializable()]
        public class InvalidInputByte : System.Exception
        {
            public InvalidInputByte() : base() { }
        }

        [Serializable()]
        public class ConnexionLost : System.Exception
        {
            public ConnexionLost() : base() { }
        }

        private class CustomSerialPort
        {
            public string DeviceID { get; set; }
            public string PNPDeviceID { get; set; }

            public string Status { get; set; }
        }

        public class Device {
            public Device(string name, byte[] address)
            {
                this.Name = name;
                this.Address = address;
            }

            public string Name { get; set; }
            public byte[] Address { get; set; }
        }
        #endregion //DataStructure



    }
}
