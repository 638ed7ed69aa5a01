/*
 * Drives the DrariRix main window end to end through the App helper. Tests read or change named
 * controls and fields with App.Get, run window work through App.Do or App.Post, and wait on the
 * status line with WaitStatus. StartTests builds the window without a Devices object.
 * WindowWithDevicesTests shares one App and one Devices across its facts through an xUnit class
 * fixture, so each fact first brings the window to the state it needs with EnsureConnected or
 * EnsureAcquired rather than relying on fact order. LostLinkTests, FirstRunTests and CloseTests
 * each open their own Devices and App to check link loss, a first run and closing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DrariRix.Libraries;
using NPOI.SS.UserModel;
using Steema.TeeChart;
using Xunit;

namespace DrariRix.Tests
{
    /// <summary>
    /// Starts the window with no Devices object alive and checks what it shows when the search
    /// finds no adaptor.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartsWithBothChartsAndSaysTheAdaptorIsMissing()
        {
            // The variable is cleared for this process before the App is built, so the window
            // starts with it unset.
            Environment.SetEnvironmentVariable("STUB_SERIAL_PORTS", null);
            new BluetoothDevice().Dispose();
            using (App app = new App())
            {
                Assert.Equal("DrariRix", app.Do(() => app.Window.Text));
                // The missing-adaptor message is the status the search leaves when nothing can be
                // searched.
                Assert.Equal("L'adapteur bluetooth n'a pas été trouvé. Veuillez le (re)brancher et relancer le logiciel.", app.Status);
                Assert.Equal(new[] { "Accélération Linéaire" }, app.Do(() => app.Get<TChart>("tChartAccelero").Header.Lines));
                Assert.Equal(new[] { "Vitesse Angulaire" }, app.Do(() => app.Get<TChart>("tChartGyro").Header.Lines));
                // With no module listed, the connect button stays disabled.
                Assert.False(app.Do(() => app.Get<Button>("btConnectionControl").Enabled));
            }
        }
    }

    /// <summary>One window, with the device stand-in, shared by the tests that follow a connection.</summary>
    public class WindowWithDevicesTests : IClassFixture<WindowWithDevicesTests.Session>
    {
        /// <summary>
        /// Built once by xUnit for the whole class and disposed after its last fact; field
        /// initializers run in declaration order, so Devices exists before the App is created.
        /// </summary>
        public sealed class Session : IDisposable
        {
            public readonly Devices Devices = new Devices();
            public readonly App App = new App();
            /// <summary>
            /// Set by any fact that records a run and never reset, so EnsureAcquired lets later
            /// facts reuse that run instead of recording another.
            /// </summary>
            public bool Acquired;

            /// <summary>
            /// Waits for the first search to end, with 30 as the WaitStatus timeout, so every fact
            /// starts with the module list filled.
            /// </summary>
            public Session()
            {
                App.WaitStatus("Recherche terminée", 30);
            }

            /// <summary>
            /// The window is closed before the Devices object it talks to is disposed.
            /// </summary>
            public void Dispose()
            {
                App.Dispose();
                Devices.Dispose();
            }
        }

        private readonly Session _session;
        /// <summary>
        /// xUnit builds a new test class instance for each fact, so each fact gets its own
        /// temporary folder for exported files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public WindowWithDevicesTests(Session session)
        {
            _session = session;
            Directory.CreateDirectory(_folder);
        }

        private App App
        {
            get { return _session.App; }
        }

        [Fact]
        public void RefreshListsTheDnModules()
        {
            // Refresh is exercised while disconnected; ConnectingDuringASearchStopsIt shows the
            // button is disabled once connected.
            EnsureConnected(false);
            App.Do(() => App.Get<Button>("btRefresh").PerformClick());
            // Do returns only after the click has run, so the status can be read straight away and
            // already shows the search in progress.
            Assert.Equal("Recherche en cours", App.Status);
            App.WaitStatus("Recherche terminée", 30);

            // Both modules must be listed in discovery order, and the Devices log must show the
            // second module's name being asked for.
            Assert.Equal(new object[] { "DN-0142", "DN-0157" }, App.Do(() => App.Get<ComboBox>("cbDevices").Items.Cast<object>().ToArray()));
            Assert.Contains("name DN-0157", _session.Devices.Lines);
            Assert.True(App.Do(() => App.Get<Button>("btConnectionControl").Enabled));
        }

        [Fact]
        public void ConnectingDuringASearchStopsIt()
        {
            EnsureConnected(false);
            App.Do(() => App.Get<Button>("btRefresh").PerformClick());
            // The connect button is enabled only once a module is listed, so waiting on it lets
            // the click land while the search is still running.
            Wait.Until(() => App.Do(() => App.Get<Button>("btConnectionControl").Enabled), 10);
            App.Do(() => App.Get<Button>("btConnectionControl").PerformClick());
            Thread.Sleep(1000);
            Assert.Equal("Connecté avec succès au module DN-0142", App.Status);
            Assert.False(App.Do(() => App.Get<Button>("btRefresh").Enabled));
            // Connecting mid-search must send a stop-discovery command to the devices.
            Assert.Contains("stop discovery", _session.Devices.Lines);
        }

        [Fact]
        public void ConnectsThenDisconnects()
        {
            EnsureConnected(false);
            App.Do(() => App.Get<Button>("btConnectionControl").PerformClick());
            Assert.Equal("Connecté avec succès au module DN-0142", App.Status);
            Assert.Equal("Déconnecter", App.Do(() => App.Get<Button>("btConnectionControl").Text));
            Assert.True(App.Do(() => App.Get<ComboBox>("cbRangeAccelero").Enabled && App.Get<CheckBox>("cbGz").Enabled && App.Get<Button>("btStartStop").Enabled));

            App.Do(() => App.Get<Button>("btConnectionControl").PerformClick());
            Assert.Equal("Connecter", App.Do(() => App.Get<Button>("btConnectionControl").Text));
            Assert.False(App.Do(() => App.Get<ComboBox>("cbRangeAccelero").Enabled || App.Get<CheckBox>("cbGz").Enabled || App.Get<Button>("btStartStop").Enabled));
            Assert.Contains("disconnect DN-0142", _session.Devices.Lines);
        }

        [Fact]
        public void RangeCombosSetTheModuleRangesAndTheRunFollowsThem()
        {
            EnsureConnected(true);
            Thread.Sleep(1000); // a while after connecting: the module's frames have piled up
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted in WinForms,
            // so the accelero change is followed by Raise on that method; the gyro combo gets no
            // such call, and its change still has to reach the module.
            App.Do(() =>
            {
                ComboBox accelero = App.Get<ComboBox>("cbRangeAccelero");
                accelero.SelectedIndex = 2;
                App.Raise(accelero, "OnSelectionChangeCommitted", EventArgs.Empty);
                App.Get<ComboBox>("cbRangeGyro").SelectedIndex = 1;
            });
            // The first "ranges" entry is skipped; the next two must be the accelero change (2,
            // with gyro still 2), then the gyro change (2, 1), in that order.
            Assert.Equal(new[] { "ranges 2 2", "ranges 2 1" }, _session.Devices.Lines.Where(l => l.StartsWith("ranges")).Skip(1).Take(2).ToArray());
            Assert.Equal(2, App.Do(() => App.Get<ComboBox>("cbRangeAccelero").SelectedIndex));
            Assert.Equal(1, App.Do(() => App.Get<ComboBox>("cbRangeGyro").SelectedIndex));
            Thread.Sleep(1000);
            // After another second of frames, SetMeasureRangesConfiguration(2, 1) on the window's
            // own device must return true.
            Assert.True(App.Do(() => App.Get<BluetoothDevice>("_device").SetMeasureRangesConfiguration(2, 1)), "the frames read back carry the ranges set");

            // A one-second run is recorded with the new ranges, and its measures must still pass
            // the Waveform check.
            Acquire(1);
            Waveform.Check(App.Get<Acquisition>("_acquisition").Measures);
        }

        [Fact]
        public void AcquiresLiveThenReplotsTheWholeRun()
        {
            EnsureConnected(true);
            // The clicks are queued with Post, and the outcome is read through WaitStatus on the
            // elapsed-time prefix instead of right after the call.
            App.Post(() => App.Get<Button>("btStartStop").PerformClick());
            App.WaitStatus("Temps écoulé : ", 10);
            Assert.Equal("Stopper Acquisition", App.Do(() => App.Get<Button>("btStartStop").Text));
            Thread.Sleep(2000);
            App.Post(() => App.Get<Button>("btStartStop").PerformClick());
            // Stopping after about two seconds must report the duration as "0 min 2 s".
            App.WaitStatus("L'acquisition a duré : 0 min 2 s", 10);
            _session.Acquired = true;

            Acquisition run = App.Get<Acquisition>("_acquisition");
            // Two seconds of recording must give between 150 and 250 measures.
            Assert.InRange(run.Measures.Count, 150, 250);
            Waveform.Check(run.Measures);
            Measure last = run.Measures.Last();
            // X values are seconds since GetStartingTime, so the last measure's offset must equal
            // series 0's maximum X to six digits.
            double seconds = (last.TimeStamp - run.GetStartingTime()).TotalSeconds;
            App.Do(() =>
            {
                TChart accelero = App.Get<TChart>("tChartAccelero"), gyro = App.Get<TChart>("tChartGyro");
                Assert.Equal(seconds, accelero.Series[0].MaxXValue(), 6);
                // Point i of each series is measure i, with series 0 to 2 holding the x, y and z
                // values of their chart.
                Assert.Equal(last.accY, accelero.Series[1][run.Measures.Count - 1].Y);
                Assert.Equal(last.angularRateZ, gyro.Series[2][run.Measures.Count - 1].Y);
                Assert.True(App.Get<ComboBox>("cbExport").Enabled);
            });
        }

        [Fact]
        public void CurveButtonsShowAndHideTheirCurves()
        {
            EnsureConnected(true);
            // Unchecking cbAy and cbGz must hide only index 1 (accelero y) and index 5 (gyro z) in
            // the order Visible returns.
            App.Do(() => App.Get<CheckBox>("cbAy").Checked = false);
            App.Do(() => App.Get<CheckBox>("cbGz").Checked = false);
            Assert.Equal(new[] { true, false, true, true, true, false }, App.Do(() => Visible()));
            App.Do(() => App.Get<CheckBox>("cbAy").Checked = true);
            App.Do(() => App.Get<CheckBox>("cbGz").Checked = true);
            Assert.True(App.Do(() => Visible()).All(v => v));
        }

        [Fact]
        public void CursorsGiveTimesValuesAndDeltaT()
        {
            EnsureAcquired();
            // Setting Checked to its current value raises no CheckedChanged, so the cursor box is
            // cleared and then set to make its handler run.
            App.Do(() => { App.Get<CheckBox>("cbCursorAL").Checked = false; App.Get<CheckBox>("cbCursorAL").Checked = true; });
            ClickAt("tChartAccelero", 0.5);
            App.Do(() => App.Get<CheckBox>("cbCursorAR").Checked = true);
            ClickAt("tChartAccelero", 1.25);

            // The expected times bracket the clicked 0.5 s and 1.25 s, and Δt brackets their 0.75
            // s gap.
            Assert.InRange(Seconds("lbAtL"), 0.45, 0.51);
            Assert.InRange(Seconds("lbAtR"), 1.2, 1.26);
            Assert.InRange(Seconds("lbADeltat"), 0.69, 0.81);
            Assert.EndsWith(" g", App.Do(() => App.Get<Label>("lbAxL").Text));

            App.Do(() => { App.Get<CheckBox>("cbCursorGL").Checked = false; App.Get<CheckBox>("cbCursorGL").Checked = true; });
            ClickAt("tChartGyro", 1.0);
            Assert.InRange(Seconds("lbGtL"), 0.95, 1.01);
            // Gyro cursor values are shown in degrees per second, and accelero values in g.
            Assert.EndsWith(" °/s", App.Do(() => App.Get<Label>("lbGzL").Text));

            App.Do(() => App.Get<CheckBox>("cbCursorA").Checked = false);
            // Hiding cursor A hides both its time label and series 3 of the accelero chart.
            Assert.False(App.Do(() => App.Get<Label>("lbAtL").Visible || App.Get<TChart>("tChartAccelero").Series[3].Visible));
            App.Do(() => App.Get<CheckBox>("cbCursorA").Checked = true);
            Assert.True(App.Do(() => App.Get<Label>("lbAtL").Visible && App.Get<TChart>("tChartAccelero").Series[3].Visible));
        }

        [Fact]
        public void DragZoomsZoomSyncsAndOriginalZoomRestores()
        {
            EnsureAcquired();
            // Dragging from 0.5 s to 1.0 s must zoom the bottom axis to that range and enable the
            // adjust button.
            ZoomAccelero(App, 0.5, 1.0);
            Assert.True(App.Do(() => App.Get<Button>("btAdjust").Enabled));
            App.Do(() =>
            {
                Axis bottom = App.Get<TChart>("tChartAccelero").Axes.Bottom;
                Assert.Equal(0.5, bottom.Minimum, 1);
                Assert.Equal(1.0, bottom.Maximum, 1);
            });

            App.Menu("_tsiGyroZoomSync");
            // The sync menu item makes the gyro chart zoom; once it has, both bottom axes must
            // match to two digits.
            Wait.Until(() => App.Do(() => App.Get<TChart>("tChartGyro").Zoom.Zoomed), 10);
            App.Do(() =>
            {
                Axis accelero = App.Get<TChart>("tChartAccelero").Axes.Bottom, gyro = App.Get<TChart>("tChartGyro").Axes.Bottom;
                Assert.Equal(accelero.Minimum, gyro.Minimum, 2);
                Assert.Equal(accelero.Maximum, gyro.Maximum, 2);
            });

            // Adjust must unzoom both charts, disable itself and put the gyro axis back at 0.
            App.Do(() => App.Get<Button>("btAdjust").PerformClick());
            App.Do(() =>
            {
                Assert.False(App.Get<TChart>("tChartAccelero").Zoom.Zoomed || App.Get<TChart>("tChartGyro").Zoom.Zoomed);
                Assert.False(App.Get<Button>("btAdjust").Enabled);
                Assert.Equal(0, App.Get<TChart>("tChartGyro").Axes.Bottom.Minimum);
            });
        }

        [Fact]
        public void SavesTheChartImage()
        {
            EnsureAcquired();
            string path = Path.Combine(_folder, "accelero.png");
            App.Menu("_tsiAcceleroImageSave");
            App.SaveAs("sfdChartImage", 4, path);
            Assert.Equal("Image sauvée dans " + path, App.Answer(DialogResult.OK));

            using (Bitmap image = new Bitmap(path))
            {
                Assert.Equal(ImageFormat.Png, image.RawFormat);
                int red = 0;
                // Every second pixel is sampled in both directions, a quarter of the image; more
                // than 100 pure red samples must be found.
                for (int x = 0; x < image.Width; x += 2)
                {
                    for (int y = 0; y < image.Height; y += 2)
                    {
                        red += image.GetPixel(x, y).ToArgb() == Color.Red.ToArgb() ? 1 : 0;
                    }
                }
                Assert.True(red > 100, "the ax curve is drawn in the image");
            }
        }

        [Fact]
        public void ExportsTheWholeRunInFiveFormats()
        {
            EnsureAcquired();
            Acquisition run = App.Get<Acquisition>("_acquisition");
            string[] files = { "run.txt", "comma.csv", "semicolon.csv", "run.xlsx", "run.xls" };
            // WinForms filter indices start at 1, so formats 1 to 5 match the file names in array
            // order; export choice 1 is the whole run.
            for (int format = 1; format <= 5; format++)
            {
                Export(1, format, Path.Combine(_folder, files[format - 1]));
            }

            string[] text = File.ReadAllLines(Path.Combine(_folder, "run.txt"));
            Assert.Equal("Time elapsed \tAcceleration x \tAcceleration y \tAcceleration z \tOmega x \tOmega y \tOmega z ", text[0]);
            // One header line plus one line per measure.
            Assert.Equal(run.Measures.Count + 1, text.Length);
            // The text format writes the first time as 0 with four decimals and a comma separator.
            Assert.StartsWith("0,0000\t", text[1]);
            string[] comma = File.ReadAllLines(Path.Combine(_folder, "comma.csv"));
            Assert.Equal("Time elapsed ,Acceleration x ,Acceleration y ,Acceleration z ,Omega x ,Omega y ,Omega z ", comma[0]);
            // The comma CSV is parsed with invariant culture, so its numbers use a dot; column 6
            // is Omega z.
            Assert.Equal(run.Measures.Last().angularRateZ, double.Parse(comma.Last().Split(',')[6], CultureInfo.InvariantCulture), 6);
            Assert.StartsWith("Time elapsed ;Acceleration x ;", File.ReadAllLines(Path.Combine(_folder, "semicolon.csv"))[0]);
            foreach (string workbook in new[] { "run.xlsx", "run.xls" })
            {
                using (FileStream stream = File.OpenRead(Path.Combine(_folder, workbook)))
                {
                    ISheet sheet = WorkbookFactory.Create(stream).GetSheet("Data");
                    Assert.Equal("Time elapsed", sheet.GetRow(0).GetCell(0).StringCellValue);
                    Assert.Equal("Omega z", sheet.GetRow(0).GetCell(6).StringCellValue);
                    // LastRowNum is zero-based and row 0 is the header, so it equals the measure
                    // count.
                    Assert.Equal(run.Measures.Count, sheet.LastRowNum);
                    Assert.Equal(run.Measures[0].accX, sheet.GetRow(1).GetCell(1).NumericCellValue, 10);
                    Assert.Equal("0.0000", sheet.GetRow(1).GetCell(1).CellStyle.GetDataFormatString());
                }
            }
        }

        [Fact]
        public void ExportsTheVisibleTimeRangeAndCurves()
        {
            EnsureAcquired();
            ZoomAccelero(App, 0.5, 1.0);
            App.Menu("_tsiGyroZoomSync");
            Wait.Until(() => App.Do(() => App.Get<TChart>("tChartGyro").Zoom.Zoomed), 10);
            App.Do(() => { App.Get<CheckBox>("cbAy").Checked = false; App.Get<CheckBox>("cbGx").Checked = false; });
            // The selection is the union of both charts' time ranges, which the synchronisation
            // makes equal up to a pixel.
            double min = App.Do(() => Math.Min(App.Get<TChart>("tChartAccelero").Axes.Bottom.Minimum, App.Get<TChart>("tChartGyro").Axes.Bottom.Minimum));
            double max = App.Do(() => Math.Max(App.Get<TChart>("tChartAccelero").Axes.Bottom.Maximum, App.Get<TChart>("tChartGyro").Axes.Bottom.Maximum));
            string path = Path.Combine(_folder, "selection.txt");
            Export(0, 1, path);
            // Curves and zoom are restored before the asserts, so later facts sharing this window
            // see all curves unzoomed even if an assert fails.
            App.Do(() => { App.Get<CheckBox>("cbAy").Checked = true; App.Get<CheckBox>("cbGx").Checked = true; App.Get<Button>("btAdjust").PerformClick(); });

            string[] lines = File.ReadAllLines(path);
            Assert.Equal("Time elapsed \tAcceleration x \tAcceleration z \tOmega y \tOmega z ", lines[0]);
            // Times may be written with a comma decimal, so it is replaced by a dot before parsing
            // with invariant culture.
            double[] times = lines.Skip(1).Select(l => double.Parse(l.Split('\t')[0].Replace(',', '.'), CultureInfo.InvariantCulture)).ToArray();
            // With 150 to 250 measures over two seconds, half a second holds about 37 to 62, hence
            // the 30 to 60 bound.
            Assert.InRange(times.Length, 30, 60);
            // Times are written cut to a tenth of a millisecond.
            Assert.All(times, t => Assert.InRange(t, min - 0.0001, max));
        }

        /// <summary>
        /// Returns visibility in the order ax, ay, az, gx, gy, gz: series 0 to 2 of the accelero
        /// chart, then of the gyro chart.
        /// </summary>
        private bool[] Visible()
        {
            TChart accelero = App.Get<TChart>("tChartAccelero"), gyro = App.Get<TChart>("tChartGyro");
            return new[] { accelero.Series[0], accelero.Series[1], accelero.Series[2], gyro.Series[0], gyro.Series[1], gyro.Series[2] }.Select(s => s.Visible).ToArray();
        }

        /// <summary>
        /// Clicks the toggle only when the state differs: if the button reads "Déconnecter"
        /// (connected) and false is asked for, one click disconnects; otherwise nothing is done.
        /// </summary>
        private void EnsureConnected(bool connected)
        {
            if ((App.Do(() => App.Get<Button>("btConnectionControl").Text) == "Déconnecter") != connected)
            {
                App.Do(() => App.Get<Button>("btConnectionControl").PerformClick());
            }
        }

        /// <summary>
        /// Start and stop are queued with Post, and each is confirmed by its status prefix; the
        /// sleep between them sets the run length.
        /// </summary>
        private void Acquire(double seconds)
        {
            App.Post(() => App.Get<Button>("btStartStop").PerformClick());
            App.WaitStatus("Temps écoulé : ", 10);
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            App.Post(() => App.Get<Button>("btStartStop").PerformClick());
            App.WaitStatus("L'acquisition a duré : ", 10);
            _session.Acquired = true;
        }

        /// <summary>
        /// Records a two-second run only if no fact in this class has recorded one yet.
        /// </summary>
        private void EnsureAcquired()
        {
            EnsureConnected(true);
            if (!_session.Acquired)
            {
                Acquire(2);
            }
        }

        /// <summary>
        /// Turns a time into a pixel with CalcXPosValue on the bottom axis and clicks at half the
        /// chart's height.
        /// </summary>
        private void ClickAt(string chart, double seconds)
        {
            int x = App.Do(() => App.Get<TChart>(chart).Axes.Bottom.CalcXPosValue(seconds));
            App.Click(chart, x, App.Do(() => App.Get<TChart>(chart).Height / 2));
        }

        /// <summary>
        /// Also used by FirstRunTests, hence internal static with the App passed in; the drag goes
        /// from one fifth to four fifths of the height, left to right.
        /// </summary>
        internal static void ZoomAccelero(App app, double from, double to)
        {
            TChart chart = app.Get<TChart>("tChartAccelero");
            int x1 = app.Do(() => chart.Axes.Bottom.CalcXPosValue(from)), x2 = app.Do(() => chart.Axes.Bottom.CalcXPosValue(to));
            int height = app.Do(() => chart.Height);
            app.Drag("tChartAccelero", x1, height / 5, x2, height * 4 / 5);
        }

        private double Seconds(string label)
        {
            string text = App.Do(() => App.Get<Label>(label).Text);
            // Strips the "Δt = " prefix and " sec" suffix and parses with the current culture, the
            // one the labels are written in.
            return double.Parse(text.Replace("Δt = ", "").Replace(" sec", ""), CultureInfo.CurrentCulture);
        }

        /// <summary>Picks an export in the combo (0 the selection, 1 the whole run) and saves it.</summary>
        private void Export(int choice, int format, string path)
        {
            // The choice is queued with Post, SaveAs fills the dialog named saveFileDialog, and
            // success is known only from the status naming the path.
            App.Post(() => App.Get<ComboBox>("cbExport").SelectedIndex = choice);
            App.SaveAs("saveFileDialog", format, path);
            App.WaitStatus("Données exportées vers " + path, 30);
        }
    }

    public class LostLinkTests
    {
        [Fact]
        public void ALostLinkEndsTheRunAndSaysSo()
        {
            // The Devices object is given a lose-link time of 6, and a run is started right after
            // connecting.
            using (Devices devices = new Devices("--lose-link-at 6"))
            using (App app = new App())
            {
                app.WaitStatus("Recherche terminée", 30);
                app.Do(() => app.Get<Button>("btConnectionControl").PerformClick());
                app.Post(() => app.Get<Button>("btStartStop").PerformClick());
                app.WaitStatus("Connexion perdue avec le module. Veuillez sauvegarder l'acquisition en cours et redémarrer le logiciel", 20);
                // After the loss, starting is disabled but export stays enabled, so the partial
                // run can still be saved.
                Assert.False(app.Do(() => app.Get<Button>("btStartStop").Enabled));
                Assert.True(app.Do(() => app.Get<ComboBox>("cbExport").Enabled));
            }
        }

        [Fact]
        public void AModuleSilentAtTheStartLetsANewRunBeStarted()
        {
            // With a lose-link time of 3.5 and a 1.5 second pause after connecting, the run starts
            // close to the loss; _acquiring must turn true and then false again, each within 10.
            using (Devices devices = new Devices("--lose-link-at 3.5"))
            using (App app = new App())
            {
                app.WaitStatus("Recherche terminée", 30);
                app.Do(() => app.Get<Button>("btConnectionControl").PerformClick());
                Thread.Sleep(1500);
                app.Post(() => app.Get<Button>("btStartStop").PerformClick());
                Wait.Until(() => app.Get<bool>("_acquiring"), 10);
                Wait.Until(() => !app.Get<bool>("_acquiring"), 10);
            }
        }
    }

    public class FirstRunTests
    {
        [Fact]
        public void BeforeARunThereIsNothingToExportAndTheLiveRunZoomsInSync()
        {
            using (Devices devices = new Devices())
            using (App app = new App())
            {
                app.WaitStatus("Recherche terminée", 30);
                // Connecting then disconnecting with no run recorded must leave export disabled.
                app.Do(() => app.Get<Button>("btConnectionControl").PerformClick());
                app.Do(() => app.Get<Button>("btConnectionControl").PerformClick());
                Assert.False(app.Do(() => app.Get<ComboBox>("cbExport").Enabled));

                app.Do(() => app.Get<Button>("btConnectionControl").PerformClick());
                app.Post(() => app.Get<Button>("btStartStop").PerformClick());
                // Zooming and syncing are done while the run is still live, after 2 s, and the two
                // bottom maxima must agree within 0.02.
                app.WaitStatus("Temps écoulé : 0 min 2 s", 10);
                WindowWithDevicesTests.ZoomAccelero(app, 0.5, 1.0);
                app.Menu("_tsiGyroZoomSync");
                Wait.Until(() => app.Do(() => app.Get<TChart>("tChartGyro").Zoom.Zoomed), 10);
                Assert.Equal(app.Do(() => app.Get<TChart>("tChartAccelero").Axes.Bottom.Maximum), app.Do(() => app.Get<TChart>("tChartGyro").Axes.Bottom.Maximum), 0.02);
                app.Post(() => app.Get<Button>("btStartStop").PerformClick());
                app.WaitStatus("L'acquisition a duré : ", 10);
            }
        }
    }

    public class CloseTests
    {
        [Fact]
        public void ClosingAsksThenStopsTheRunAndReleasesTheModule()
        {
            using (Devices devices = new Devices())
            {
                // Not in a using block: the window closes itself here, and the test waits for
                // Running to turn false instead.
                App app = new App();
                app.WaitStatus("Recherche terminée", 30);
                app.Do(() => app.Get<Button>("btConnectionControl").PerformClick());
                app.Post(() => app.Get<Button>("btStartStop").PerformClick());
                app.WaitStatus("Temps écoulé : ", 10);
                // Printing leaves Mono's print status form open, hidden; its controller opens it
                // without a printer too.
                app.Do(() =>
                {
                    try
                    {
                        new PrintControllerWithStatusDialog(new PreviewPrintController()).OnStartPrint(new PrintDocument(), new PrintEventArgs());
                    }
                    catch (InvalidPrinterException)
                    {
                    }
                });

                app.Post(() => app.Window.Close());
                // Answering No to the quit question must keep the app running and the window
                // visible.
                Assert.Equal("Voulez vous vraiment quitter?", app.Answer(DialogResult.No));
                Thread.Sleep(500);
                Assert.True(app.Running && app.Do(() => app.Window.Visible));
                app.Post(() => app.Window.Close());
                // Answering Yes must end the app within 30, and the Devices log must show the
                // module being disconnected.
                app.Answer(DialogResult.Yes);

                Wait.Until(() => !app.Running, 30);
                Assert.Contains("disconnect DN-0142", devices.Lines);
            }
        }
    }
}
