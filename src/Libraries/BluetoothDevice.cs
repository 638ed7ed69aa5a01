using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DrariRix.Libraries
{
	/*!
	* \brief Gestion du module bluetooth
	*
	* Classe de type BluetoothDevice : 
	*/
    public class BluetoothDevice
    {
        #region Event Handling
        /// <summary>
        /// Raised by OnInvalidFormat, which nothing in this class calls.
        /// </summary>
        public event EventHandler InvalidFormatEventHandler;
        public event EventHandler ConnexionLostEventHandler;
        public event EventHandler AdaptorLostEventHandler;
        public event EventHandler AcquisitionCompletedEventHandler;
        #endregion

        #region Attributes
        /// <summary>
        /// Public so callers can reach the adaptor directly, bypassing the checks made by the
        /// methods here.
        /// </summary>
        public TaldaRix _btAdaptor;  /*!< TaldaRix, represents the adaptor used for BT connection */
        private bool _adaptorConnected; /*!< boolean, represents the state of connection of the adaptor BluetoothDevice.  */
        private Dictionary<string, string> _btDeviceDict; /*!< Dictionary<string, string>,  */
        private Measure _measure; /*!< Measure, holds the last measure */
        private bool _acquiring; /*!< bool, is true while acquisition is launch, else false */
        private Task<Acquisition> _taskAcquisition; /*!< Task<Acquisition>, task containing the acquisition */
        private Task _taskAcquisitionCompleted; /*!< Task, task executed if Task<Acquisition> is completed */
        private Acquisition _acquisitionTemp; /*!< Acquisition, temp variable, used to store the data of the acquisition */
        private CancellationToken _token; /*!< CancellationToken, */
        private bool _connexionLost; /*!< bool, is true when the connexion with the device was lost */
        #endregion

        #region Private classes
        private class AcquisitionCompleted : Exception { }
        #endregion

        #region Constructors
        /**
        * \brief constructor of the class BluetoothDevice
        */
        public BluetoothDevice()
        {
            _btDeviceDict = new Dictionary<string, string> { };
            _acquiring = false;
            _connexionLost = false;
            _adaptorConnected = false;

            _btAdaptor = new TaldaRix();
            // The adaptor state is read once here; afterwards only OnAdaptorLost changes it.
            if (_btAdaptor.IsSerialConnected() == true)
            {
                _adaptorConnected = true;
            }
        }
        #endregion

        #region Public functions
        /**
        * \brief Search function for bluetooth devices
        * \return void
        */
        public void DeviceSearch()
        {
            // Clears the known devices even when the serial link is down and no search is started.
            _btDeviceDict.Clear(); 
            if (_btAdaptor.IsSerialConnected() == true)
            { 
                _btAdaptor.DiscoverBluetoothInRange(); 
            }
        }

        /**
        * \brief Stop the research of bluetooth devices
        * \return void
        */
        public void StopDeviceSearch()
        {
            _btAdaptor.StopDiscovery();
        }

        /**
        * \brief Open the connexion with the bluetooth device
        * \return string
        */
        public string OpenConnection(string btName)
        {
            return _btAdaptor.OpenConnection(btName);
        }
        
        /**
        * \brief Close the connexion with the bluetooth device
        * \return string
        */
        public string CloseConnection()
        {
            string text = null;
            if (_btAdaptor.IsBluetoothConnected() == true)
            {
                try
                {
                    _btAdaptor.CloseConnection();
                }
                catch
                {
                    // User-facing messages are kept in French, as elsewhere in this class.
                    text = "Un problème est survenu lors de la fermeture du module "+_btAdaptor.BluetoothDevice.Name;
                    LogManager.Log(text);
                }
            }
            else
            {
                text = "La connexion avec le module " + _btAdaptor.BluetoothDevice.Name + " était déjà fermée";
                LogManager.Log(text);
            }
                
            return text;
        }

        /**
        * \brief Set the ranges for accelerometer and gyroscope with the index defined.
        *
        * \param rangeIndexAccelero integer
        * \param rangeIndexGyro integer
        * \return bool
        */
        public bool SetMeasureRangesConfiguration(int rangeIndexAccelero, int rangeIndexGyro)
        {
            if (_btAdaptor.IsBluetoothConnected() == true)
            {
                // The command byte packs both indexes as 240 + 4 × accelero + gyro; accelero 1 and
                // gyro 2 give 246. Indexes must stay within 0–3 each for the sum to fit a byte
                // above 240.
                if (_btAdaptor.SendDataToDevice((byte)(240 + (rangeIndexAccelero * 4) + rangeIndexGyro)) == true)
                {
                    // Gives the device time to apply the command before its frames are read back.
                    Thread.Sleep(20);
                    try
                    {
                        _btAdaptor.GetLastTrame();// empty the input buffer
                        int i = 0;
                        // Polls the device's frames for up to about 41 attempts, 100 ms apart,
                        // until they report the requested ranges.
                        while (Measure.IsRangeCorrect(_btAdaptor.GetTrame().ToCharArray(), rangeIndexAccelero, rangeIndexGyro) == false && i <= 40)
                        {
                            Thread.Sleep(100);
                            i++;
                        }
                        
                        // Leaving the loop with i at 40 or 41 counts as failure, so success means
                        // the ranges matched within 40 polls.
                        if (i < 40)
                        {
                            return true;
                        }
                        return false;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /**
        * \brief Get the configuration of accelerometer and gyroscope 
        *
        * \param out rangeIndexAccelero integer
        * \param out rangeIndexGyro integer
        * \return bool
        */
        public bool GetMeasureRangesConfiguration(out int rangeIndexAccelero, out int rangeIndexGyro)
        {
            // Both indexes stay at -1 when the device is not connected or reading fails.
            rangeIndexAccelero = -1;
            rangeIndexGyro = -1;
            string tempTrame;
            bool ret;
            
            if (_btAdaptor.IsBluetoothConnected() == true)
            {
                try
                {
                    Thread.Sleep(100);
                    // Reads and discards one frame so the ranges come from the frame after it.
                    tempTrame = _btAdaptor.GetLastTrame();
                    tempTrame = _btAdaptor.GetTrame();

                    ret = Measure.GetRanges(tempTrame.ToCharArray(), out rangeIndexAccelero, out rangeIndexGyro);
                }
                catch
                {
                    ret = false;
                }
            }
            else
            {
                return false;
            }
            return ret;
        }

        /**
        * \brief Launch the device acquisition
        *
        * \param tokenTemp CancellationToken
        * \return void
        */
        public void LaunchAcquisition(CancellationToken tokenTemp)
        {
            this._token = tokenTemp;
            _measure = new Measure(); 
            // A new acquisition is started for the new run; the previous run's measures stay with
            // whoever got them from GetAcquisition.
            if (_acquisitionTemp != null) 
            { 
                _acquisitionTemp = new Acquisition();
            }

            // The task gets the token, so a token cancelled before Start makes Start throw, which
            // is logged below.
            _taskAcquisition = new Task<Acquisition>(() => StartAcquisition(), _token, TaskCreationOptions.AttachedToParent);
            // Runs whether the acquisition finished, failed or was cancelled, so the completed
            // event always fires once the task ends.
            _taskAcquisitionCompleted = _taskAcquisition.ContinueWith(x => { OnAcquisitionCompleted(new EventArgs()); });
            try
            {
                _taskAcquisition.Start();
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex);
            }
        }

        /**
        * \brief Get the last measure
        * \return Measure
        */
        public Measure GetMeasure()
        {
            return _measure;
        }

        /**
        * \brief Get the last acquisition
        * \return Acquisition
        */
        public Acquisition GetAcquisition()
        {
            // Blocks until the acquisition task ends and rethrows its failure wrapped in an
            // AggregateException.
            return _taskAcquisition.Result;
        }

        /**
        * \brief Get the state of the acquisition
        * \return bool
        */
        public bool IsAcquiring()
        {
            return _acquiring;
        }

        /**
        * \brief Get the state of the connexion with the bluetooth device
        * \return bool
        */
        public bool IsConnected()
        {
            return _btAdaptor.IsBluetoothConnected();
        }

        /**
        * \brief Get whether the connexion with the bluetooth device was lost
        * \return bool
        */
        public bool IsConnexionLost()
        {
            return _connexionLost;
        }

        /**
        * \brief Get the state of the adaptor
        * \return bool
        */
        public bool IsAdaptorConnected()
        {
            return (_adaptorConnected);
        }
        #endregion

        #region Private functions

        /**
        * \brief Launch the acquisition of the device
        * \return Acquisition
        */
        private Acquisition StartAcquisition()
        {

            string trame = string.Empty;
            string previousTrame = string.Empty;
            Measure measure = new Measure();
            _acquisitionTemp = new Acquisition();

            try
            {
                trame = _btAdaptor.GetLastTrame();
            }
			catch (TimeoutException) { trame = "0000000000000000000000000"; }
            catch (TaldaRix.ConnexionLost) { trame = "0000000000000000000000000"; }
            catch (TaldaRix.InvalidFormat) { trame = "0000000000000000000000000"; }
            catch (TaldaRix.InvalidInputByte) { trame = "0000000000000000000000000"; }

            measure = new Measure(trame.ToCharArray(), DateTime.Now);
            previousTrame = trame;
            int nbrReadFailed = 40;
            int i = 0; 

            TimeSpan duration = new TimeSpan(0);
            DateTime timeStamp = DateTime.Now; 
            while (_token.IsCancellationRequested == false && i < nbrReadFailed)
            {
                try
                {
                    trame = _btAdaptor.GetTrame();
                    // A successful read resets the failure count, so only consecutive failures
                    // lead to a lost connection.
                    i = 0;
                }
                catch (TimeoutException) { trame = "0000000000000000000000000"; i++; }
                catch (TaldaRix.ConnexionLost) { trame = "0000000000000000000000000"; i++; }
                catch (TaldaRix.InvalidFormat) { trame = "0000000000000000000000000"; i++; }
                catch (TaldaRix.InvalidInputByte) { trame = "0000000000000000000000000"; i++; }


                // Frames arriving within 2 ms of the last measure are stamped 24990 ticks (about
                // 2.5 ms) after it instead of with the clock, keeping close stamps spaced apart.
                duration = (DateTime.Now - measure.TimeStamp);
                if (duration.TotalMilliseconds <= 2)
                { timeStamp = measure.TimeStamp.AddTicks(24990); }
                else { timeStamp = DateTime.Now; }


                // Only full 25-character frames that are not the failure placeholder become
                // measures.
                if (trame != "0000000000000000000000000" && trame.Length == 25) 
                {            
                    // The previous frame is passed in so each measure is built from the pair of
                    // consecutive frames.
                    measure = new Measure(trame.ToCharArray(), timeStamp, previousTrame.ToCharArray());

                    // A frame read while cancellation arrives is not added to the acquisition or
                    // exposed as the last measure.
                    if (_token.IsCancellationRequested == false)
                    {
                        _acquisitionTemp.AddMeasure(measure);
                        _measure = measure;
                    }
                    previousTrame = new string(measure.trame);
                    // Becomes true only after the first valid frame, not at task start.
                    _acquiring = true;
                }
            }
            _acquiring = false;

            // Reaching the failure limit, rather than cancellation, is what signals a lost
            // connection.
            if (i == nbrReadFailed)
            {
                OnConnexionLost(new EventArgs());
            }

            return _acquisitionTemp;
        }

        /**
        * \brief Wait for Acquisition
        * \return void
        */
        public void WaitForEndOfAcquisitionTask()
        {
            // Waiting on the continuation too ensures the completed event has run before
            // returning.
            _taskAcquisition.Wait();
            _taskAcquisitionCompleted.Wait();
        }

        #endregion

        #region Functions finalization
        /**
        * \brief Dispose the connexion with the bluetooth device
        * \return void
        */
        public void Dispose()
        {
            if (_btAdaptor != null)
            {
                _btAdaptor.Dispose();
            }
        }
        #endregion 

        #region Event handling
        /// <summary>
        /// Runs on the continuation's thread pool thread, so UI handlers must marshal back to the
        /// UI thread.
        /// </summary>
        protected virtual void OnAcquisitionCompleted(EventArgs e)
        {
            EventHandler handler = AcquisitionCompletedEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnAdaptorLost(EventArgs e)
        {
            _adaptorConnected = false;
            EventHandler handler = AdaptorLostEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnConnexionLost(EventArgs e)
        {
            // The flag is set before handlers run, so they see IsConnexionLost as true.
            _connexionLost = true;

            EventHandler handler = ConnexionLostEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnInvalidFormat(EventArgs e)
        {
            EventHandler handler = InvalidFormatEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
