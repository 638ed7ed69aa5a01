using System;
using System.Collections.Generic;

namespace DrariRix.Libraries
{
    /// <summary>
    /// Classe définissant une valeur récupérée par une carte.
    /// </summary>
    public class Measure 
    {
        /// <summary>
        /// Timestamp de la mesure récupérée
        /// </summary>
        private DateTime _timeStamp;    
        /// <summary>
        /// Timestamp de la mesure récupérée
        /// </summary>
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
        /// <summary>
        /// Données d'accélération sur x
        /// </summary>
        public double accX { get; set; }              
        /// <summary>
        /// Données d'accélération sur y
        /// </summary>
        public double accY { get; set; }              
        /// <summary>
        /// Données d'accélération sur z
        /// </summary>
        public double accZ { get; set; }               
        /// <summary>
        /// Dictionnaire des valeurs de sensibilités de l'acceleromètre.
        /// </summary>
        private static readonly Dictionary<int, double> accelerationSensitivities = new Dictionary<int, double>()
        {
            { 0, 0.015625d },
            { 1, 0.03125d },
            { 2, 0.0625d },
            { 3, 0.125d }
        };

        /// <summary>
        /// Dictionnaire des valeurs d'échelles maximales de l'acceleromètre.
        /// </summary>
        private static readonly Dictionary<int, double> accelerationScales = new Dictionary<int, double>()
        {
            { 0, 4.0d },
            { 1, 8.0d },
            { 2, 16.0d },
            { 3, 32.0d }
        };
        /// <summary>
        /// Unité utilisée pour mesurer l'acceleration.
        /// </summary>
        public static string accelerationUnit = "g";                        
        /// <summary>
        /// Sensibilité du capteur
        /// </summary>
        public double accelerationSensitivity;                         
        /// <summary>
        /// Echelle maximale du capteur
        /// </summary>
        public double accelerationScale;

        /// <summary>
        /// Données du gyromètre sur x
        /// </summary>
        public double angularRateX { get; set; }       
        /// <summary>
        /// Données du gyromètre sur y
        /// </summary>
        public double angularRateY { get; set; }      
        /// <summary>
        /// Données du gyromètre sur z
        /// </summary>
        public double angularRateZ { get; set; }

        /// <summary>
        /// Dictionnaire des valeurs de sensibilités du gyromètre.
        /// </summary>
        private static readonly Dictionary<int, double> angularRateSensitivities = new Dictionary<int, double>()
        {
            { 0, 1.953125d },
            { 1, 3.90625d },
            { 2, 15.625d },
            { 3, 15.625d }
        };

        /// <summary>
        /// Dictionnaire des valeurs d'échelles maximales du gyromètre.
        /// </summary>
        private static readonly Dictionary<int, double> angularRateScales = new Dictionary<int, double>()
        {
            { 0, 500.0d },
            { 1, 1000.0d },
            { 2, 4000.0d },
            { 3, 4000.0d }
        };

        /// <summary>
        /// Unité de mesure pour la vitesse angulaire
        /// </summary>
        public static string angularRateUnit = "°/s";                       
        /// <summary>
        /// Sensibilité du gyromètre
        /// </summary>
        public double angularRateSensitivity;                          
        /// <summary>
        /// Echelle maximale du gyromètre
        /// </summary>
        public double angularRateScale;

        /// <summary>
        /// Trame lue de la carte (dernière trame lue)
        /// </summary>
        public char[] trame { get; set; }                       

        /// <summary>
        /// Crée un objet measure.
        /// </summary>
        public Measure() { }

        /// <summary>
        /// Crée un objet measure a partir d'une trame.
        /// </summary>
        public Measure(char[] trame) : this(trame, DateTime.Now) 
        {
            
        }

        /// <summary>
        /// Crée un objet measure a partir d'une trame et d'un timestamp
        /// </summary>
        /// <param name="trame"></param>
        /// <param name="timestamp"></param>
        public Measure(char[] trame, DateTime timestamp) : this(trame, timestamp, "0000000000000000000000000".ToCharArray())
        {
            
        }

        /// <summary>
        /// Crée un objet measure a partir d'une trame, d'un timestamp et de la dernière trame lues sur le port série.
        /// </summary>
        /// <param name="trame"></param>
        /// <param name="timestamp"></param>
        /// <param name="prevTrame"></param>
        public Measure(char[] trame, DateTime timestamp, char[] prevTrame)
        {
            // si la longueur est valable
            if (IsLayoutValid(trame))
            {
                // si les données sont erronées
                for (int i = 0; i < 24; i++)
                {
                    // Only the first 24 characters are checked; index 24 holds range bits, not a
                    // hex digit, so it is left as received.
                    var sym = trame[i];
                    // si notre symbole n'est pas un chiffre hexa
                    if (!(Convert.ToByte(sym) >= 48 && Convert.ToByte(sym) <= 57) &&
                        !(Convert.ToByte(sym) >= 65 && Convert.ToByte(sym) <= 70))
                    {
                        //on remplace celle ci par la derniere trame lu
                        if (IsLayoutValid(prevTrame))
                            trame[i] = prevTrame[i];
                        else
                            trame[i] = '0';
                    }
                }
            }
            else
            {
                // A frame of the wrong length is swapped whole for the previous one. With the
                // default zero-filled previous frame this gives a valid layout, so the measure is
                // all zeros rather than an error.
                trame = prevTrame;
            }
           
            // The timestamp is set before the frame is decoded, so it is stored even when decoding
            // falls to the zeroed branch.
            SetTime(timestamp);
            SetMeasure(trame);
        }

        /// <summary>
        /// Test la validité du format de la trame.
        /// </summary>
        /// <param name="trame">Trame à tester.</param>
        /// <returns></returns>
        public static bool IsLayoutValid(char[] trame)
        {
            // si la longueur est valide
            if (trame.Length == 25)
            {
                // Only the length is tested, 24 hex characters plus one range character; content
                // is checked by the constructor.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Test si la trame est conforme aux calibres données par l'utilisateur
        /// </summary>
        /// <param name="trame">Trame à tester.</param>
        /// <param name="rangeIndexAccelero">Calibre de l'accelerometre</param>
        /// <param name="rangeIndexGyro">Calibre du gyromètre</param>
        /// <returns></returns>
        public static bool IsRangeCorrect(char[] trame, int rangeIndexAccelero, int rangeIndexGyro)
        {
            // The low two bits of the last character carry the gyro range index and the next two
            // bits the accelerometer index, so an accelerometer index of 2 must read as 8 in that
            // mask. A frame shorter than 25 characters has no range character.
            if (trame.Length > 24 && (Convert.ToByte(trame[24]) & 3) == rangeIndexGyro &&
                 (Convert.ToByte(trame[24]) & 12) == rangeIndexAccelero * 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Récupère les calibres lus sur la trame.
        /// </summary>
        /// <param name="trame">Trame correspondante à une mesure.</param>
        /// <param name="rangeIndexAccelero">Calibre de l'accelerometre</param>
        /// <param name="rangeIndexGyro">Calibre du gyromètre</param>
        /// <returns>Renvoi false si la trame ne contient pas encore de valeur</returns>
        public static bool GetRanges(char[] trame, out int rangeIndexAccelero, out int rangeIndexGyro)
        {
            // A frame shorter than 25 characters has no range character.
            if (trame.Length > 24) {
                // Gyro code 3 is mapped to index 2, matching the tables where 2 and 3 give the
                // same 4000 scale.
                if ((Convert.ToByte(trame[24]) & 3) == 3)
                {
                    rangeIndexGyro = 2;
                }
                else
                {
                    rangeIndexGyro = (Convert.ToByte(trame[24]) & 3);
                }

                // Bits 2 and 3 shifted down give 0 to 3. For example, a character of 0x3B gives
                // 0x3B & 12 = 8, and 8 / 4 = 2.
                rangeIndexAccelero = ((Convert.ToByte(trame[24]) & 12) / 4);
                return true;
            }

            // -1 marks "no ranges yet" and is not a table key.
            rangeIndexGyro = -1;
            rangeIndexAccelero = -1;
            return false;
        }

        /// <summary>
        /// Convertie une trame en données exploitable.
        /// </summary>
        /// <param name="trame">Trame à convertir</param>
        public void SetMeasure(char[] trame)
        {
            // stockage de la trame
            this.trame = trame;

            // The masks give keys 0 to 3, which all exist, so the fallbacks to 2 and 1 only apply
            // if a table loses a key.
            if (IsLayoutValid(trame))
            {
                // recupération des données de calibrage
                if (!angularRateScales.TryGetValue(Convert.ToByte(trame[24]) & 3, out this.angularRateScale))
                {
                    angularRateScales.TryGetValue(2, out this.angularRateScale);
                }

                // A full 16-bit span maps onto the full scale. For example, 500 / 65535 ≈ 0.00763
                // °/s per count.
                this.angularRateSensitivity = this.angularRateScale / 65535d;

                if (!accelerationScales.TryGetValue((Convert.ToByte(trame[24]) & 12) >> 2, out this.accelerationScale))
                {
                    accelerationScales.TryGetValue(1, out this.accelerationScale);
                }

                // Example: at the 8 g scale, 8 / 65535 ≈ 0.000122 g per count.
                this.accelerationSensitivity = this.accelerationScale / 65535d;

                // Récupération des données du gyromètre
                angularRateZ = angularRateSensitivity * (long.Parse($"{char.ConvertFromUtf32(trame[0])}{char.ConvertFromUtf32(trame[1])}", System.Globalization.NumberStyles.HexNumber));
                // The second byte is the high byte. It is read signed, -128 to 127, and weighted
                // by 256, while the first byte stays unsigned. For example, bytes 00 then FF give
                // -256 counts.
                angularRateZ += 256d * angularRateSensitivity * ConvertNegative((long.Parse($"{char.ConvertFromUtf32(trame[2])}{char.ConvertFromUtf32(trame[3])}", System.Globalization.NumberStyles.HexNumber)));

                // Axes come in the order Z, X, Y for both sensors, each as four hex characters.
                angularRateX = angularRateSensitivity * (long.Parse($"{char.ConvertFromUtf32(trame[4])}{char.ConvertFromUtf32(trame[5])}", System.Globalization.NumberStyles.HexNumber));
                angularRateX += 256d * angularRateSensitivity * ConvertNegative((long.Parse($"{char.ConvertFromUtf32(trame[6])}{char.ConvertFromUtf32(trame[7])}", System.Globalization.NumberStyles.HexNumber)));

                angularRateY = angularRateSensitivity * (long.Parse($"{char.ConvertFromUtf32(trame[8])}{char.ConvertFromUtf32(trame[9])}", System.Globalization.NumberStyles.HexNumber));
                angularRateY += 256d * angularRateSensitivity * ConvertNegative((long.Parse($"{char.ConvertFromUtf32(trame[10])}{char.ConvertFromUtf32(trame[11])}", System.Globalization.NumberStyles.HexNumber)));

                // Récupération des données de l'accéleromètre
                accZ = accelerationSensitivity * (long.Parse($"{char.ConvertFromUtf32(trame[12])}{char.ConvertFromUtf32(trame[13])}", System.Globalization.NumberStyles.HexNumber));
                accZ += 256d * accelerationSensitivity * ConvertNegative((long.Parse($"{char.ConvertFromUtf32(trame[14])}{char.ConvertFromUtf32(trame[15])}", System.Globalization.NumberStyles.HexNumber)));

                accX = accelerationSensitivity * (long.Parse($"{char.ConvertFromUtf32(trame[16])}{char.ConvertFromUtf32(trame[17])}", System.Globalization.NumberStyles.HexNumber));
                accX += 256d * accelerationSensitivity * ConvertNegative((long.Parse($"{char.ConvertFromUtf32(trame[18])}{char.ConvertFromUtf32(trame[19])}", System.Globalization.NumberStyles.HexNumber)));

                accY = accelerationSensitivity * (long.Parse($"{char.ConvertFromUtf32(trame[20])}{char.ConvertFromUtf32(trame[21])}", System.Globalization.NumberStyles.HexNumber));
                accY += 256d * accelerationSensitivity * ConvertNegative((long.Parse($"{char.ConvertFromUtf32(trame[22])}{char.ConvertFromUtf32(trame[23])}", System.Globalization.NumberStyles.HexNumber)));

                // At the 32 g setting the value is reshaped and then clamped to ±16. For example,
                // a raw value of 8 becomes 8 * (1 + 0.5 * 8 / 16) + 0.1 = 10.1.
                if (accelerationScale == 32) {
                    this.accX = (accX * (1 + 0.5 * (16 - Math.Abs(accX)) / 16)) + 0.1;
                    this.accY = (accY * (1 + 0.5 * (16 - Math.Abs(accY)) / 16)) + 0.1;
                    this.accZ = (accZ * (1 + 0.5 * (16 - Math.Abs(accZ)) / 16)) + 0.1;

                    // The clamp tests the already adjusted values, so no axis leaves this block
                    // outside ±16.
                    if (accX > 16) this.accX = 16;
                    if (accX < -16) this.accX = -16;
                    if (accY > 16) this.accY = 16;
                    if (accY < -16) this.accY = -16;
                    if (accZ > 16) this.accZ = 16;
                    if (accZ < -16) this.accZ = -16;
                }

            }
            // si la longeur est invalide
            else
            {
                // Scale fields keep their previous values here; only the sensitivities and the
                // axes are reset.
                this.angularRateSensitivity = 0;
                this.accelerationSensitivity = 0;
                angularRateZ = 0;
                angularRateX = 0;
                angularRateY = 0;
                accZ = 0;
                accX = 0;
                accY = 0;
            }
        }
       
        /// <summary>
        /// Setter du timestamp.
        /// </summary>
        /// <param name="timeStamp">Timestamp voulu.</param>
        public void SetTime(DateTime timeStamp)
        {
            this._timeStamp = timeStamp;
        }
        
        /// <summary>
        /// Converti des valeurs de 0-255 en -128-127
        /// </summary>
        /// <param name="b">Valeur à convertir</param>
        /// <returns>Retourne -128-127 dans un double.</returns>
        private double ConvertNegative(double b)
        {
            // This is two's complement for one byte: 200 becomes -56 and 127 stays 127.
            if (b >= 128)
            {
                return b - 256; 
            }
            return b;
        }
    }

    
}
