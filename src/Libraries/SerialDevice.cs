using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.IO.Ports;

namespace DrariRix.Libraries
{
    /// <summary>
    /// Gère le port série et l'envoi des données à la carte electronique
    /// </summary>
    public class SerialDevice 
    {

        /// <summary>
        /// Interval de temps
        /// </summary>
        private TimeSpan _delta;


        /// <summary>
        /// Acquisition 
        /// </summary>
        private Acquisition _acquisition;
     
        /// <summary>
        /// Mesure
        /// </summary>
        private Measure _measure;

        /// <summary>
        /// test sur acquisition en cours
        /// </summary>
        private bool _acquiring;

        /// <summary>
        /// serialport de la carte
        /// </summary>
        private SerialPort _serialBoard;

        /// <summary>
        /// tache demarrée pour recuperer les donnees serialport
        /// </summary>
        private Task<Acquisition> _taskAcquisition;

        /// <summary>
        /// token pour sortir de la boucle while
        /// </summary>
        private CancellationToken _token;

    
        /// <summary>
        /// Getter & setter interval de temps.
        /// </summary>
        public TimeSpan Delta
        {
            get { return _delta; }
            set { _delta = value; }
        }

        /// <summary>
        /// Getter & setter de l'acquisition.
        /// </summary>
        public Acquisition Acquisition
        {
            get { return _acquisition; }
            set { _acquisition = value; }
        }

    
        /// <summary>
        /// Constructeur de SerialDevice.
        /// </summary>
        public SerialDevice()
        {
            _serialBoard = new SerialPort();
            _acquiring = false;
        }

        /// <summary>
        /// Recherche et ajoute les ports disponibles.
        /// </summary>
        public List<string> DeviceSearch()
        {
            List<string> retour = new List<string>();
            String[] portsArray = SerialPort.GetPortNames();
            if (portsArray.Length > 0)
            {
                foreach (String comPort in portsArray)
                {
                    if (IsPortAvailable(comPort))
                    {
                        retour.Add(comPort);
                    }
                }
            }


            return retour;
        }
       
        /// <summary>
        /// Test si le port détecté est avec le matériel compatible.
        /// </summary>
        /// <param name="comPort">Port com à tester.</param>
        /// <returns></returns>
        public static bool IsPortAvailable(string comPort)
        {
            
            // A fresh port is used for each probe, so the device's own port object is never
            // touched while searching.
            SerialPort serial = new SerialPort();

            if (!serial.IsOpen)
            {
                serial.PortName = comPort;
                // The probe runs at the board's rate, 230400 baud, as OpenConnection does.
                serial.BaudRate = 230400;
                serial.Parity = Parity.None;
                serial.DataBits = 8;
                serial.StopBits = StopBits.One;
                serial.Handshake = Handshake.None;
                // With the 100 ms timeout and up to six read attempts, a silent port costs about
                // 0.6 s.
                serial.ReadTimeout = 100;

                try
                {
                    serial.Open();
                }
                catch (Exception) { }

                if (serial.IsOpen)
                {
                    string donneeCour = string.Empty;
                    //on fait plusieurs tentatives de lecture
                    for (int i = 0; (donneeCour.Equals(string.Empty) && i <= 5); i++)
                    {
                        try
                        {
                            // Three spaces end each frame; ReadTo strips them, so a good frame is
                            // exactly 25 characters.
                            donneeCour = serial.ReadTo("   ");
                        }
                        catch (Exception)
                        {
                            donneeCour = string.Empty;
                        }
                    }

                    // Only the length is checked here, so any 25-character text before three
                    // spaces counts as a board.
                    if (Measure.IsLayoutValid(donneeCour.ToCharArray()))
                    {
                        serial.Close();
                        return true;
                    }
                }
            }

            // A port that failed to open is never disposed here, and after a successful probe the
            // port is closed without Dispose.
            if(serial.IsOpen)
            {
                serial.Close();
                serial.Dispose();
            }

            return false;
        }
        
        /// <summary>
        /// Ouvre la connexion avec le port série.
        /// </summary>
        /// <param name="comPort">port com à ouvrir.</param>
        public string OpenConnection(string comPort)
        {
            string retour = null;

            if (_serialBoard.IsOpen == false)
            {
                _serialBoard.PortName = comPort;
                _serialBoard.BaudRate = 230400;
                _serialBoard.Parity = Parity.None;
                _serialBoard.DataBits = 8;
                _serialBoard.StopBits = StopBits.One;
                _serialBoard.Handshake = Handshake.None;
                _serialBoard.ReadTimeout = 100;

                try
                {
                    _serialBoard.Open();

                }
                catch 
                {
                    retour = "Erreur d'ouverture : " + comPort;
                }

                int i = 0;
                if (_serialBoard.IsOpen)
                {
                    // Stale bytes are dropped so that only data arriving after the open proves the
                    // board is sending.
                    _serialBoard.DiscardInBuffer();

                    // This waits about 41 polls of 1 ms or more; Thread.Sleep resolution often
                    // makes the real wait longer.
                    while ((_serialBoard.BytesToRead <= 0) && (i <= 40))
                    {
                        Thread.Sleep(1);
                        i++;
                    }

                    if (i <= 40)
                    {
                        retour = "Connecté avec succès au port " + comPort;
                    }
                    else
                    {
                        retour = "Erreur de lecture : " + comPort;
                        if (_serialBoard.IsOpen)
                            _serialBoard.Close();
                    }
                }
            }
            else
            {
                retour = "Le port " + comPort + " est déjà ouvert.";
            }

            return retour;
        }
       
        /// <summary>
        /// Ferme la connexion avec le port série.
        /// </summary>
        public string CloseConnection()
        {
            string retour = null;
            if (_serialBoard.IsOpen)
            {
                try 
                {
                    _serialBoard.Close();
                }
                catch
                {
                    retour = "Un problème est survenu lors de la fermeture du port " + this._serialBoard.PortName;
                }


            }
            else
            {
                retour = "Le port " + this._serialBoard.PortName + " était déjà fermé";
            }
            return retour;
        }
        /// <summary>
        /// Crée l'objet nécessaire à l'acquisition en flux continu.
        /// </summary>
        /// <param name="tokenTemp"></param>
        public void LaunchAcquisition(CancellationToken tokenTemp)
        {
            _token = tokenTemp;
            _measure = new Measure();
            // The token only prevents a start that is not yet running; once running, the loop
            // polls the token itself.
            _taskAcquisition = new Task<Acquisition>(() => { return StartAcquisition(); }, _token);
            _taskAcquisition.Start();
        }

        /// <summary>
        /// Test si l'acquisition est en cours
        /// </summary>
        /// <returns></returns>
        public bool IsAcquisitionTaskRunning()
        {
            if (_taskAcquisition.Status == TaskStatus.Running)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Getter measure.
        /// </summary>
        /// <returns>Retourne la dernière mesure récupéré</returns>
        public Measure GetMeasure()
        {
            return _measure;
        }

        /// <summary>
        /// Getter acquisition
        /// </summary>
        /// <returns>L'acquisition terminée </returns>
        public Acquisition GetAcquisition()
        {
            return _taskAcquisition.Result;
        }

        /// <summary>
        /// Test si l'acquisition est en cours
        /// </summary>
        /// <returns>Renvoi le test</returns>
        public bool IsAcquiring()
        {
            return _acquiring;
        }

        /// <summary>
        /// Fermerture propre des ressources utilisées.
        /// </summary>
        public void Dispose()
        {
            if (_serialBoard.IsOpen)
            {
                this.CloseConnection();
            }
        }
        
        /// <summary>
        /// Test si le port est connecté
        /// </summary>
        /// <returns>Renvoi le résultat</returns>
        public bool IsConnected()
        {
            return _serialBoard.IsOpen;
        }

        /// <summary>
        /// This runs on a pool thread and writes _measure and _acquiring, which UI callers read
        /// without locks.
        /// </summary>
        private Acquisition StartAcquisition() {
            String temp;

            Measure donneesActuelles = new Measure();
            Acquisition aq = new Acquisition();
      
            string endOfFrame = "   ";

            _serialBoard.DiscardInBuffer();
            // The first read discards a frame that may be partial; a timeout there is a gap like
            // the ones below. The clock at that moment is the time before the first measure.
            try
            {
                temp = _serialBoard.ReadTo(endOfFrame);
            }
            catch (TimeoutException) { }
            donneesActuelles.TimeStamp = DateTime.Now;

            while (!_token.IsCancellationRequested)
            {
                try
                {
                    // A timeout produces an empty frame, which the Measure constructor replaces
                    // with zeros, so gaps still add a measure.
                    temp = _serialBoard.ReadTo(endOfFrame);
                }
                catch (TimeoutException)
                {
                    temp = string.Empty;
                }

                if (!_token.IsCancellationRequested)
                {
                    DateTime timestamp;

                    // The time since the last measure: between 10 and 15 ms the clock is used,
                    // otherwise the measure is stamped 11 ms after the last one.
                    TimeSpan time = (DateTime.Now - donneesActuelles.TimeStamp);

                    if ((time.TotalMilliseconds > 15) || (time.TotalMilliseconds < 10)){
                        timestamp = donneesActuelles.TimeStamp.AddMilliseconds(11);
                    }
                    else
                    {
                        timestamp = DateTime.Now;
                    }

                    // No previous frame is passed, so a bad hex character in a valid frame reads
                    // as 0.
                    donneesActuelles = new Measure(temp.ToCharArray(), timestamp);
                    aq.AddMeasure(donneesActuelles);
                    _measure = donneesActuelles;
                    _acquiring = true;
                }
            }
            _acquiring = false;

            return aq;
        }

        public void WaitForEndOfAcquisitionTask() {
            // This blocks until the loop sees cancellation; a faulted task rethrows here as
            // AggregateException.
            _taskAcquisition.Wait();
        }
    }
}
