using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DrariRix.Libraries;
using NPOI.SS.UserModel;
using Xunit;

namespace DrariRix.Tests
{
    public class MeasureTests
    {
        // gyro Z = 256, X = -256, Y = 32767 counts; acc Z = -32768, X = 1, Y = -1 counts
        private const string Counts = "0001" + "00FF" + "FF7F" + "0080" + "0100" + "FFFF";

        /// <summary>24 hex digits then the range character: gyro index in bits 0-1, acc in bits 2-3.</summary>
        internal static char[] Frame(string hex, int acc, int gyro)
        {
            // The range character is 0x30 with acc shifted into bits 2-3 and gyro in bits 0-1; for
            // example, acc 1 and gyro 2 give 0x30 | 4 | 2 = 0x36, which is '6'.
            return (hex + (char)(0x30 | acc << 2 | gyro)).ToCharArray();
        }

        [Fact]
        public void DecodesLowThenSignedHighBytesWithTheScaleOfEachRange()
        {
            // Each count is read from four hex digits as low byte then signed high byte and scaled
            // by the range's span over 65535. For example, "0001" is 0x0100 = 256, and at gyro
            // index 0 that gives 256 * 500 / 65535 deg/s.
            Measure m = new Measure(Frame(Counts, 0, 0), DateTime.Now);
            Assert.Equal(256 * 500 / 65535d, m.angularRateZ, 9);
            Assert.Equal(-256 * 500 / 65535d, m.angularRateX, 9);
            Assert.Equal(32767 * 500 / 65535d, m.angularRateY, 9);
            Assert.Equal(-32768 * 4 / 65535d, m.accZ, 9);
            Assert.Equal(4 / 65535d, m.accX, 9);
            Assert.Equal(-4 / 65535d, m.accY, 9);

            // Gyro indices 2 and 3 both expect 4000; acc indices 0 to 2 expect 4, 8 and 16, and
            // index 3 is left to the 32 g test.
            double[] gyroScales = { 500, 1000, 4000, 4000 }, accScales = { 4, 8, 16 };
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(256 * gyroScales[i] / 65535d, new Measure(Frame(Counts, 0, i), DateTime.Now).angularRateZ, 9);
            }
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(accScales[i] / 65535d, new Measure(Frame(Counts, i, 0), DateTime.Now).accX, 9);
            }
        }

        [Fact]
        public void At32GTheAccelerationIsReshapedThenClampedTo16()
        {
            // acc Z = -16384, X = 16384, Y = 32747 counts
            Measure m = new Measure(Frame("000000000000" + "00C0" + "0040" + "EB7F", 3, 0), DateTime.Now);
            // At about 8 g, (16 - 8) / 16 * 0.5 = 0.25, so accX is expected near 8 * 1.25 + 0.1 =
            // 10.1 and accZ near -9.9. accY's 32747 counts reshape past 16 and are clamped to
            // exactly 16.
            double eight = 16384 * 32 / 65535d;
            Assert.Equal(eight * (1 + 0.5 * (16 - eight) / 16) + 0.1, m.accX, 9);
            Assert.Equal(-eight * (1 + 0.5 * (16 - eight) / 16) + 0.1, m.accZ, 9);
            Assert.Equal(16, m.accY);
        }

        [Fact]
        public void ABadCharacterComesFromThePreviousFrameAndAWrongLengthTakesItWhole()
        {
            char[] previous = Frame(Counts, 1, 2);
            // The 'G' sits at index 5. The previous frame has '0' there and matches everywhere
            // else, so the repaired frame must equal it and decode as -256 counts at the 4000
            // range.
            Measure repaired = new Measure(Frame("0001" + "0GFF" + Counts.Substring(8), 1, 2), DateTime.Now, previous);
            Assert.Equal(previous, repaired.trame);
            Assert.Equal(-256 * 4000 / 65535d, repaired.angularRateX, 9);

            // A four-character frame is replaced by the whole previous frame; with no previous
            // frame, every value stays 0.
            Measure tooShort = new Measure("0001".ToCharArray(), DateTime.Now, previous);
            Assert.Equal(previous, tooShort.trame);
            Assert.Equal(0, new Measure("0001".ToCharArray(), DateTime.Now).angularRateZ);

            // without a whole previous frame, the bad character reads as 0
            Assert.Equal(-256 * 4000 / 65535d, new Measure(Frame("0001" + "0GFF" + Counts.Substring(8), 1, 2), DateTime.Now, "0001".ToCharArray()).angularRateX, 9);
        }

        [Fact]
        public void RangesComeFromTheLastCharacter()
        {
            // Gyro index 3 is reported as 2, the index whose 4000 range it shares, while
            // IsRangeCorrect compares the raw bits, so (2, 2) fails.
            char[] frame = Frame(Counts, 2, 3);
            int acc, gyro;
            Assert.True(Measure.GetRanges(frame, out acc, out gyro));
            Assert.Equal(2, acc);
            Assert.Equal(2, gyro);
            Assert.True(Measure.IsRangeCorrect(frame, 2, 3));
            Assert.False(Measure.IsRangeCorrect(frame, 2, 2));
            Assert.False(Measure.IsRangeCorrect(frame, 1, 3));
            // On an empty frame, GetRanges returns false and sets acc to -1.
            Assert.False(Measure.GetRanges(new char[0], out acc, out gyro));
            Assert.Equal(-1, acc);
            Assert.False(Measure.GetRanges("0001".ToCharArray(), out acc, out gyro));
            Assert.False(Measure.IsRangeCorrect("0001".ToCharArray(), 0, 0));
        }
    }

    public class AcquisitionTests
    {
        [Fact]
        public void TheStartIsTheFirstMeasureLessTheOffset()
        {
            // The first measure is at 10:00:00.500; less the 500 ms offset, the start is 10:00:00.
            DateTime first = new DateTime(2026, 1, 1, 10, 0, 0, 500);
            Acquisition run = new Acquisition(TimeSpan.FromMilliseconds(500));
            run.AddMeasure(new Measure(MeasureTests.Frame(new string('0', 24), 0, 0), first));
            run.AddMeasure(new Measure(MeasureTests.Frame(new string('0', 24), 0, 0), first.AddSeconds(1)));
            Assert.Equal(new DateTime(2026, 1, 1, 10, 0, 0), run.GetStartingTime());
        }
    }

    public class SaveDataTests
    {
        private static Acquisition Run(params double[] seconds)
        {
            DateTime start = new DateTime(2026, 1, 1);
            Acquisition run = new Acquisition();
            foreach (double s in seconds)
            {
                // Every measure carries the same counts at acc index 1 and gyro index 2; seconds
                // become ticks at 1e7 per second, rounded so that 0.0005 s is exactly 5000 ticks.
                run.AddMeasure(new Measure(MeasureTests.Frame("0001" + "00FF" + "FF7F" + "0080" + "0100" + "FFFF", 1, 2), start.AddTicks((long)Math.Round(s * 1e7))));
            }
            return run;
        }

        private static string[] Lines(MemoryStream stream)
        {
            // The byte-order mark is dropped and rows split on CRLF, so the header is lines[0] and
            // the measures follow.
            return Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF').Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void TextAndCsvGiveTheTimeToATenthOfAMillisecondAndTheChosenChannels()
        {
            Acquisition run = Run(0, 0.0005, 0.0105, 1.0523);
            MemoryStream text = new MemoryStream(), csv = new MemoryStream();
            // Channel masks: 9 = 1 | 8 selects acceleration x and omega x, and 36 = 4 | 32 selects
            // the z pair, as the headers below confirm. Text writes times with a decimal comma and
            // CSV with a point.
            Assert.True(SaveData.SaveText(text, run, 9));
            Assert.True(SaveData.SaveCSVComa(csv, run, 36));

            string[] lines = Lines(text);
            Assert.Equal("Time elapsed \tAcceleration x \tOmega x ", lines[0]);
            Assert.Equal(new[] { "0,0000", "0,0005", "0,0105", "1,0523" }, lines.Skip(1).Select(l => l.Split('\t')[0]).ToArray());
            Assert.Equal(new[] { run.Measures[0].accX.ToString(), run.Measures[0].angularRateX.ToString() }, lines[1].Split('\t').Skip(1).ToArray());
            lines = Lines(csv);
            Assert.Equal("Time elapsed ,Acceleration z ,Omega z ", lines[0]);
            Assert.Equal("1.0523", lines[4].Split(',')[0]);
            // A null stream makes SaveText return false rather than throw.
            Assert.False(SaveData.SaveText(null, run, 63));
        }

        [Fact]
        public void AnXlsRunLongerThanASheetGoesOnToData2()
        {
            // There are 65536 measures 0.01 s apart. "Data" holds the header and 65535 rows
            // (LastRowNum 65535), and the last measure, at 655.35 s, goes to "Data2" under its own
            // header as row 1.
            Acquisition run = Run(Enumerable.Range(0, 65536).Select(i => i * 0.01).ToArray());
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            Assert.True(SaveData.SaveExcel(path, run, 1));

            using (FileStream stream = File.OpenRead(path))
            {
                IWorkbook workbook = WorkbookFactory.Create(stream);
                Assert.Equal(2, workbook.NumberOfSheets);
                Assert.Equal(65535, workbook.GetSheet("Data").LastRowNum);
                ISheet data2 = workbook.GetSheet("Data2");
                Assert.Equal("Acceleration x", data2.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal(655.35, data2.GetRow(1).GetCell(0).NumericCellValue, 6);
                Assert.Equal(1, data2.LastRowNum);
            }
            File.Delete(path);
        }
    }

    public class BluetoothDeviceTests
    {
        [Fact]
        public void DiscoveryPassesNoiseAndACorruptedCharacterIsTakenFromThePreviousFrame()
        {
            using (Devices devices = new Devices("--corrupt-at 4.5 --noise"))
            {
                BluetoothDevice device = new BluetoothDevice();
                ManualResetEvent discovered = new ManualResetEvent(false);
                device._btAdaptor.EndOfDiscoveryEventHandler += (s, e) => discovered.Set();
                device.DeviceSearch();
                Assert.True(discovered.WaitOne(20000));
                Assert.Equal("Connecté avec succès au module DN-0142", device.OpenConnection("DN-0142"));

                CancellationTokenSource source = new CancellationTokenSource();
                device.LaunchAcquisition(source.Token);
                string corrupted = Wait.For(() => devices.Lines.FirstOrDefault(l => l.StartsWith("corrupted ")), 10).Split(' ')[1];
                Thread.Sleep(500);
                source.Cancel();
                device.WaitForEndOfAcquisitionTask();
                Acquisition first = device.GetAcquisition();
                Measure[] run = first.Measures.ToArray();

                // a second run leaves the first one as it was
                source = new CancellationTokenSource();
                device.LaunchAcquisition(source.Token);
                Thread.Sleep(300);
                source.Cancel();
                device.WaitForEndOfAcquisitionTask();
                // Launching a second run must not change the Acquisition the first GetAcquisition
                // returned.
                Assert.Equal(run, first.Measures);
                device.Dispose();

                // The corrupted frame is found by comparing every character but index 5. i > 0
                // ensures there is a previous frame, whose index-5 character must have been copied
                // in.
                int i = Array.FindIndex(run, m => new string(m.trame).Remove(5, 1) == corrupted.Remove(5, 1));
                Assert.True(i > 0, "the corrupted frame is in the run");
                Assert.Equal(run[i - 1].trame[5], run[i].trame[5]);
                // The repaired frame is left out of the waveform check, since its copied character
                // need not fit the curve.
                Waveform.Check(run.Take(i).Concat(run.Skip(i + 1)));
            }
        }
    }

    public class SerialDeviceTests
    {
        [Fact]
        public void FindsTheBoardConnectsAndReturnsItsRun()
        {
            using (Devices devices = new Devices())
            {
                SerialDevice board = new SerialDevice();
                string port = devices.Port("board");
                // Only the board's port is found among the registry's entries, and opening it a
                // second time reports that it is already open.
                Assert.Equal(new[] { port }, board.DeviceSearch());
                Assert.Equal("Connecté avec succès au port " + port, board.OpenConnection(port));
                Assert.Equal("Le port " + port + " est déjà ouvert.", board.OpenConnection(port));
                Assert.True(board.IsConnected());

                DateTime launched = DateTime.Now;
                CancellationTokenSource source = new CancellationTokenSource();
                board.LaunchAcquisition(source.Token);
                Thread.Sleep(1000);
                source.Cancel();
                board.WaitForEndOfAcquisitionTask();
                Acquisition run = board.GetAcquisition();
                board.Dispose();

                // One second of acquisition must give 50 to 100 measures, starting within a second
                // of the launch, all at the 8 g and 4000 deg/s ranges.
                Assert.InRange(run.Measures.Count, 50, 100);
                Assert.InRange(run.GetStartingTime(), launched, launched.AddSeconds(1));
                Waveform.Check(run.Measures);
                Assert.True(run.Measures.All(m => m.accelerationScale == 8 && m.angularRateScale == 4000));
            }
        }
    }
}
