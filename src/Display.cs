/*
 * Shows a Bluetooth motion-sensor module's data: the form scans for modules, connects to one, runs
 * an acquisition and plots three acceleration and three angular-rate channels on two TeeChart
 * charts, with time cursors, zoom sync, export, copy, save and print. Button handlers drive one
 * shared BluetoothDevice. During a run, RefreshDisplay polls it on the UI thread and appends each
 * measure to _acquisition and to the series. On completion, DisplayAcquisition replaces
 * _acquisition with the device's record and replots it. Export and zoom sync read _acquisition by
 * index. Discovery events and status updates are marshalled onto the form's thread with
 * BeginInvoke or Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading;


using DrariRix.Libraries;
using static DrariRix.Libraries.TaldaRix;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;



namespace DrariRix
{
    /// <summary>
    /// All state lives in instance fields. Device and discovery events are either marshalled onto
    /// the form's thread (UpdateState, DisplayAcquisition, the two discovery callbacks) or handled
    /// directly, as onConnexionLost does when it only cancels a token.
    /// </summary>
    public class Display : Form
    {
        /// <summary>
        /// Kept as fields so that DeviceScan subscribes, and onEndOfDeviceDiscovery later
        /// unsubscribes, the very same delegate instances on the adaptor.
        /// </summary>
        EventHandler<DataReceivedEventArgs>
            dataReceivedEventHandler;
        EventHandler<EndOfDiscoveryEventArgs>
            endOfDiscoveryEventHandler;

        #region attributes
        /// <summary>
        /// Which of a chart's two time cursors the next left click moves. Only the pair of states
        /// matters, not the numeric values.
        /// </summary>
        private enum cursorSelected
        {
            Left = 0,
            Right = 1,
        }

        // Private fields


        private bool _acquiring = false;

        private List<string> _deviceList = new List<string>();
        /// <summary>
        /// One device object for the whole life of the form. Its connection-lost,
        /// acquisition-completed and adaptor-lost events are wired once in InitializeDevices, and
        /// it is disposed in displayForm_Closing.
        /// </summary>
        private BluetoothDevice _device = new BluetoothDevice();

        /// <summary>
        /// True while the controls are in their connected layout. btConnectionControl_Click reads
        /// it together with _device.IsConnected() to choose between connecting and disconnecting.
        /// It also decides whether the refresh button is enabled.
        /// </summary>
        private bool _connectedScreen;

        private FastLine _flAcceleroX;
        private FastLine _flAcceleroY;
        private FastLine _flAcceleroZ;
        /// <summary>
        /// Each cursor series holds two points with the same X, one at the top and one at the
        /// bottom of the plotted range, which draws a vertical dashed line. The Redraw*Cursors
        /// methods keep that X and reset the ends after zooms.
        /// </summary>
        private FastLine _flCursorAL;
        private FastLine _flCursorAR;
        private FastLine _flGyroX;
        private FastLine _flGyroY;
        private FastLine _flGyroZ;
        private FastLine _flCursorGL;
        private FastLine _flCursorGR;

        /// <summary>
        /// Set by the Gauche/Droit cursor buttons and read by the chart click handlers. It picks
        /// which cursor line and which column of readout labels a click updates.
        /// </summary>
        private cursorSelected aCursorSelected;
        private cursorSelected gCursorSelected;

        /// <summary>
        /// The run on screen. RefreshDisplay creates it and fills it live, and DisplayAcquisition
        /// swaps in the device's record once a run completes. The export and zoom-sync code read
        /// its measures by index starting at 0, so they need at least one measure.
        /// </summary>
        private Acquisition _acquisition;

        /// <summary>
        /// A new source is made for each run in btStartStop_Click. The stop click, a lost
        /// connection, the start-up timeout in RefreshDisplay and closing the form all cancel it,
        /// which ends the RefreshDisplay loop at its next check.
        /// </summary>
        private CancellationTokenSource _source;

        private ToolStripMenuItem _tsiAcceleroZoomSync;
        private ToolStripMenuItem _tsiAcceleroUnZoom;
        private ToolStripMenuItem _tsiAcceleroImageCopy;
        private ToolStripMenuItem _tsiAcceleroImageSave;
        private ToolStripMenuItem _tsiAcceleroImagePrint;
        private ToolStripMenuItem _tsiGyroZoomSync;
        private ToolStripMenuItem _tsiGyroUnZoom;
        private ToolStripMenuItem _tsiGyroImageCopy;
        private ToolStripMenuItem _tsiGyroImageSave;
        private ToolStripMenuItem _tsiGyroImagePrint;

        /// <summary>
        /// Snapshot taken by the print menu items and read later by PrintPageDoc, when pd.Print()
        /// raises PrintPage. It is stored in fields rather than locals so that the event handler
        /// can reach it.
        /// </summary>
        private Bitmap _bmpPrint;
        private System.Drawing.Rectangle _rectPrint;

        #endregion

        #region constructors

        /// <summary>
        /// The steps run in this order because each one uses what the previous one set up: the
        /// designer code creates the charts and controls, InitializeGraphs adds series to those
        /// charts, and InitializeControls fills the combos and disables controls. InitializeDevices
        /// then starts a Bluetooth scan, whose callbacks re-enable the device list. FormClosing is
        /// hooked last.
        /// </summary>
        public Display()
        {
            InitializeComponent();
            InitializeGraphs();
            InitializeControls();
            InitializeVariables();
            InitializeDevices();

            FormClosing += displayForm_Closing;
        }

        #endregion

        #region Private Methods



        /// <summary>
        /// Creates six data series and four cursor series, styles both charts and leaves them
        /// disabled. The left axes are set to manual so that the bounds written by RefreshDisplay
        /// and DisplayAcquisition hold, while the bottom axes follow the data. X, Y and Z use red,
        /// blue and green, the same hues as the channel button backgrounds.
        /// </summary>
        private void InitializeGraphs()
        {
            _flAcceleroX = new FastLine(tChartAccelero.Chart);
            _flAcceleroY = new FastLine(tChartAccelero.Chart);
            _flAcceleroZ = new FastLine(tChartAccelero.Chart);
            _flGyroX = new FastLine(tChartGyro.Chart);
            _flGyroY = new FastLine(tChartGyro.Chart);
            _flGyroZ = new FastLine(tChartGyro.Chart);




            // FastLine setup
            _flAcceleroX.AutoRepaint = false;
            // ValueListOrder.None keeps points in the order they were added instead of sorting
            // them by X. The click handlers scan _flAcceleroX by index and expect that order to
            // follow time.
            _flAcceleroX.XValues.Order = ValueListOrder.None;
            _flAcceleroX.Color = System.Drawing.Color.FromArgb(255, 0, 0);
            _flAcceleroX.LinePen.Width = 2;
            _flAcceleroX.LinePen.Transparency = 0;

            _flAcceleroY.AutoRepaint = false;
            _flAcceleroY.XValues.Order = ValueListOrder.None;
            _flAcceleroY.Color = System.Drawing.Color.FromArgb(0, 0, 255);
            _flAcceleroY.LinePen.Width = 2;
            _flAcceleroY.LinePen.Transparency = 0;

            _flAcceleroZ.AutoRepaint = false;
            _flAcceleroZ.XValues.Order = ValueListOrder.None;
            _flAcceleroZ.Color = System.Drawing.Color.FromArgb(0, 255, 0);
            _flAcceleroZ.LinePen.Width = 2;
            _flAcceleroZ.LinePen.Transparency = 0;

            _flGyroX.AutoRepaint = false;
            _flGyroX.XValues.Order = ValueListOrder.None;
            _flGyroX.Color = System.Drawing.Color.FromArgb(255, 0, 0);
            _flGyroX.LinePen.Width = 2;
            _flGyroX.LinePen.Transparency = 0;

            _flGyroY.AutoRepaint = false;
            _flGyroY.XValues.Order = ValueListOrder.None;
            _flGyroY.Color = System.Drawing.Color.FromArgb(0, 0, 255);
            _flGyroY.LinePen.Width = 2;
            _flGyroY.LinePen.Transparency = 0;

            _flGyroZ.AutoRepaint = false;
            _flGyroZ.XValues.Order = ValueListOrder.None;
            _flGyroZ.Color = System.Drawing.Color.FromArgb(0, 255, 0);
            _flGyroZ.LinePen.Width = 2;
            _flGyroZ.LinePen.Transparency = 0;


            tChartAccelero.Header.Visible = true;
            tChartAccelero.Legend.Visible = false;
            tChartAccelero.Axes.Left.Title.Text = "g (9.81 m/s²)";
            tChartAccelero.Axes.Left.AxisPen.Width = 1;
            tChartAccelero.Axes.Left.Labels.CustomSize = 30;
            tChartAccelero.Axes.Bottom.AxisPen.Width = 1;
            tChartAccelero.Axes.Bottom.Labels.RoundFirstLabel = true;
            tChartAccelero.Aspect.View3D = false;

            tChartGyro.Header.Visible = true;
            tChartGyro.Legend.Visible = false;
            tChartGyro.Axes.Left.Title.Text = "Degré / seconde";
            tChartGyro.Axes.Left.AxisPen.Width = 1;
            tChartGyro.Axes.Left.Labels.CustomSize = 30;
            tChartGyro.Axes.Bottom.AxisPen.Width = 1;
            tChartGyro.Axes.Bottom.Labels.RoundFirstLabel = true;
            tChartGyro.Aspect.View3D = false;


            // With a manual left axis the charts do not rescale Y by themselves. Any code that
            // adds points must also set Axes.Left.Minimum and Maximum, as the acquisition methods
            // do.
            tChartAccelero.Axes.Left.Automatic = false;
            tChartAccelero.Axes.Bottom.Automatic = true;
            tChartGyro.Axes.Left.Automatic = false;
            tChartGyro.Axes.Bottom.Automatic = true;

            // X, Y and Z are added in this order. The channel buttons and the selection export
            // address each chart's channels as Series[0], [1] and [2].
            tChartAccelero.Series.Add(_flAcceleroX);
            tChartAccelero.Series.Add(_flAcceleroY);
            tChartAccelero.Series.Add(_flAcceleroZ);
            tChartGyro.Series.Add(_flGyroX);
            tChartGyro.Series.Add(_flGyroY);
            tChartGyro.Series.Add(_flGyroZ);

            tChartAccelero.Aspect.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
            tChartAccelero.Aspect.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            tChartGyro.Aspect.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
            tChartGyro.Aspect.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            tChartAccelero.Zoom.Allow = true;
            tChartAccelero.Zoom.Direction = ZoomDirections.Both;

            tChartGyro.Zoom.Allow = true;
            tChartGyro.Zoom.Direction = ZoomDirections.Both;


            tChartAccelero.Axes.Bottom.Labels.Visible = true;
            tChartAccelero.Axes.Bottom.MinorGrid.Visible = false;
            tChartAccelero.Axes.Bottom.Grid.Transparency = 50;
            tChartAccelero.Axes.Bottom.Grid.Color = System.Drawing.Color.FromArgb(169, 169, 169);
            tChartAccelero.Axes.Bottom.TicksInner.Transparency = 50;
            tChartAccelero.Axes.Bottom.Ticks.Transparency = 50;

            tChartAccelero.Axes.Left.MinorGrid.Visible = false;
            tChartAccelero.Axes.Left.Grid.Transparency = 50;
            tChartAccelero.Axes.Left.Grid.Color = System.Drawing.Color.FromArgb(169, 169, 169);
            tChartAccelero.Axes.Left.TicksInner.Transparency = 50;
            tChartAccelero.Axes.Left.Ticks.Transparency = 50;

            tChartGyro.Axes.Bottom.Labels.Visible = true;
            tChartGyro.Axes.Bottom.MinorGrid.Visible = false;
            tChartGyro.Axes.Bottom.Grid.Transparency = 50;
            tChartGyro.Axes.Bottom.Grid.Color = System.Drawing.Color.FromArgb(169, 169, 169);
            tChartGyro.Axes.Bottom.TicksInner.Transparency = 50;
            tChartGyro.Axes.Bottom.Ticks.Transparency = 50;

            tChartGyro.Axes.Left.MinorGrid.Visible = false;
            tChartGyro.Axes.Left.Grid.Transparency = 50;
            tChartGyro.Axes.Left.Grid.Color = System.Drawing.Color.FromArgb(169, 169, 169);
            tChartGyro.Axes.Left.TicksInner.Transparency = 50;
            tChartGyro.Axes.Left.Ticks.Transparency = 50;


            // The cursor series start empty. They get their two points from the chart click
            // handlers, and the half-transparent dash-dot-dot pen sets them apart from the data
            // lines.
            _flCursorAL = new FastLine(tChartAccelero.Chart);
            _flCursorAL.AutoRepaint = false;
            _flCursorAL.XValues.Order = ValueListOrder.None;
            _flCursorAL.Color = System.Drawing.Color.Black;
            _flCursorAL.LinePen.Width = 2;
            _flCursorAL.LinePen.Transparency = 50;
            _flCursorAL.LinePen.Style = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            _flCursorAR = new FastLine(tChartAccelero.Chart);
            _flCursorAR.AutoRepaint = false;
            _flCursorAR.XValues.Order = ValueListOrder.None;
            _flCursorAR.Color = System.Drawing.Color.Black;
            _flCursorAR.LinePen.Width = 2;
            _flCursorAR.LinePen.Transparency = 50;
            _flCursorAR.LinePen.Style = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            _flCursorGL = new FastLine(tChartGyro.Chart);
            _flCursorGL.AutoRepaint = false;
            _flCursorGL.XValues.Order = ValueListOrder.None;
            _flCursorGL.Color = System.Drawing.Color.Black;
            _flCursorGL.LinePen.Width = 2;
            _flCursorGL.LinePen.Transparency = 50;
            _flCursorGL.LinePen.Style = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            _flCursorGR = new FastLine(tChartGyro.Chart);
            _flCursorGR.AutoRepaint = false;
            _flCursorGR.XValues.Order = ValueListOrder.None;
            _flCursorGR.Color = System.Drawing.Color.Black;
            _flCursorGR.LinePen.Width = 2;
            _flCursorGR.LinePen.Transparency = 50;
            _flCursorGR.LinePen.Style = System.Drawing.Drawing2D.DashStyle.DashDotDot;

            // The charts take no clicks or zooms until onDataReceived or onEndOfDeviceDiscovery
            // finds a module, or until a run starts.
            tChartAccelero.Enabled = false;
            tChartGyro.Enabled = false;

        }

        /// <summary>
        /// Sets the captions and button look of the check boxes, blanks the readout labels,
        /// disables everything that needs a connection and builds the two chart context menus.
        /// Refresh is the one action left usable, and it receives the focus.
        /// </summary>
        private void InitializeControls()
        {

            cbAx.Text = "ax";
            cbAx.Appearance = Appearance.Button;
            lbAxL.Text = "";
            lbAxR.Text = "";

            cbAy.Text = "ay";
            cbAy.Appearance = Appearance.Button;
            lbAyL.Text = "";
            lbAyR.Text = "";

            cbAz.Text = "az";
            cbAz.Appearance = Appearance.Button;
            lbAzL.Text = "";
            lbAzR.Text = "";

            cbCursorA.Text = "t";
            cbCursorA.Appearance = Appearance.Button;
            lbAtL.Text = "";
            lbAtR.Text = "";
            lbADeltat.Text = "";

            cbCursorAL.Text = "Gauche";
            cbCursorAL.Appearance = Appearance.Button;
            cbCursorAR.Text = "Droit";
            cbCursorAR.Appearance = Appearance.Button;

            cbGx.Text = "ωx";
            cbGx.Appearance = Appearance.Button;
            lbGxL.Text = "";
            lbGxR.Text = "";

            cbGy.Text = "ωy";
            cbGy.Appearance = Appearance.Button;
            lbGyL.Text = "";
            lbGyR.Text = "";

            cbGz.Text = "ωz";
            cbGz.Appearance = Appearance.Button;
            lbGzL.Text = "";
            lbGzR.Text = "";

            cbCursorG.Text = "t";
            cbCursorG.Appearance = Appearance.Button;
            lbGtL.Text = "";
            lbGtR.Text = "";
            lbGDeltat.Text = "";

            cbCursorGL.Text = "Gauche";
            cbCursorGL.Appearance = Appearance.Button;
            cbCursorGR.Text = "Droit";
            cbCursorGR.Appearance = Appearance.Button;


            // The channel and cursor toggles stay disabled until btConnectionControl_Click
            // connects. The gyro click handler also checks cbCursorG.Enabled before placing a
            // cursor.
            cbAx.Enabled = false;
            cbAy.Enabled = false;
            cbAz.Enabled = false;
            cbCursorA.Enabled = false;
            cbCursorAL.Enabled = false;
            cbCursorAR.Enabled = false;

            cbGx.Enabled = false;
            cbGy.Enabled = false;
            cbGz.Enabled = false;
            cbCursorG.Enabled = false;
            cbCursorGL.Enabled = false;
            cbCursorGR.Enabled = false;


            btStartStop.Enabled = false;
            cbExport.Enabled = false;
            btAdjust.Enabled = false;

            // These menu items react to MouseDown rather than Click, so their handlers receive
            // MouseEventArgs. The handlers close the menu themselves before capturing the chart.
            _tsiAcceleroZoomSync = new ToolStripMenuItem();
            _tsiAcceleroZoomSync.Text = "Synchroniser l'agrandissement avec les courbes de la vitesse angulaire";
            _tsiAcceleroZoomSync.MouseDown += onClickAcceleroZoomSync;

            _tsiAcceleroUnZoom = new ToolStripMenuItem();
            _tsiAcceleroUnZoom.Text = "Ajustement de la courbe à la fenêtre";
            _tsiAcceleroUnZoom.MouseDown += onClickAcceleroUnZoom;

            _tsiAcceleroImageCopy = new ToolStripMenuItem();
            _tsiAcceleroImageCopy.Text = "Copier l'image de la courbe dans le presse-papier";
            _tsiAcceleroImageCopy.MouseDown += onClickAcceleroCopy;

            _tsiAcceleroImageSave = new ToolStripMenuItem();
            _tsiAcceleroImageSave.Text = "Enregistrer l'image de la courbe...";
            _tsiAcceleroImageSave.MouseDown += onClickAcceleroSave;

            _tsiAcceleroImagePrint = new ToolStripMenuItem();
            _tsiAcceleroImagePrint.Text = "Imprimer l'image de la courbe...";
            _tsiAcceleroImagePrint.MouseDown += onClickAcceleroPrint;

            cmsAccelero.Items.Add(_tsiAcceleroZoomSync);
            cmsAccelero.Items.Add(_tsiAcceleroUnZoom);
            cmsAccelero.Items.Add(new ToolStripSeparator());
            cmsAccelero.Items.Add(_tsiAcceleroImageCopy);
            cmsAccelero.Items.Add(_tsiAcceleroImageSave);
            cmsAccelero.Items.Add(_tsiAcceleroImagePrint);

            cmsAccelero.Enabled = true;


            _tsiGyroZoomSync = new ToolStripMenuItem();
            _tsiGyroZoomSync.Text = "Synchroniser l'agrandissement avec les courbes d'accélération";
            _tsiGyroZoomSync.MouseDown += onClickGyroZoomSync;

            _tsiGyroUnZoom = new ToolStripMenuItem();
            _tsiGyroUnZoom.Text = "Ajustement de la courbe à la fenêtre";
            _tsiGyroUnZoom.MouseDown += onClickGyroUnZoom;

            _tsiGyroImageCopy = new ToolStripMenuItem();
            _tsiGyroImageCopy.Text = "Copier l'image de la courbe dans le presse-papier";
            _tsiGyroImageCopy.MouseDown += onClickGyroCopy;

            _tsiGyroImageSave = new ToolStripMenuItem();
            _tsiGyroImageSave.Text = "Enregistrer l'image de la courbe...";
            _tsiGyroImageSave.MouseDown += onClickGyroSave;

            _tsiGyroImagePrint = new ToolStripMenuItem();
            _tsiGyroImagePrint.Text = "Imprimer l'image de la courbe...";
            _tsiGyroImagePrint.MouseDown += onClickGyroPrint;

            cmsGyro.Items.Add(_tsiGyroZoomSync);
            cmsGyro.Items.Add(_tsiGyroUnZoom);
            cmsGyro.Items.Add(new ToolStripSeparator());
            cmsGyro.Items.Add(_tsiGyroImageCopy);
            cmsGyro.Items.Add(_tsiGyroImageSave);
            cmsGyro.Items.Add(_tsiGyroImagePrint);

            cmsGyro.Enabled = true;

            // Splits the window height equally between the two charts and gives each side panel
            // 115 pixels at the right of its split container.
            sGraphs.SplitterDistance = sGraphs.Height / 2;

            scAccelero.SplitterDistance = scAccelero.Width - 115;

            scGyro.SplitterDistance = scGyro.Width - 115;

            // The item position is the index sent to the device by SetMeasureRangesConfiguration
            // and read back by GetMeasureRangesConfiguration. Inserting or reordering entries
            // therefore changes which range the device is asked for.
            cbRangeAccelero.Items.Insert(0, "± 2 g");
            cbRangeAccelero.Items.Insert(1, "± 4 g");
            cbRangeAccelero.Items.Insert(2, "± 8 g");
            cbRangeAccelero.Items.Insert(3, "± 16 g");
            cbRangeAccelero.Enabled = false;
            // Three gyro entries, indexes 0 to 2. btConnectionControl_Click selects index 2 on
            // connect.
            cbRangeGyro.Items.Insert(0, "± 250 °/s");
            cbRangeGyro.Items.Insert(1, "± 500 °/s");
            cbRangeGyro.Items.Insert(2, "± 2000 °/s");
            cbRangeGyro.Enabled = false;

           
            // Index 0 exports the visible time window and index 1 exports everything.
            // cbExport_SelectedIndexChanged switches on exactly these indexes.
            cbExport.Items.Insert(0, "Export de la sélection...");
            cbExport.Items.Insert(1, "Export complet...");
            // The handler is detached while the index is cleared, so filling the combo at
            // start-up does not open an export dialog, and no entry is selected, so the first pick
            // of either one raises the event.
            cbExport.SelectedIndexChanged -= cbExport_SelectedIndexChanged;
            cbExport.SelectedIndex = -1;
            cbExport.SelectedIndexChanged += cbExport_SelectedIndexChanged;
            cbExport.Enabled = false;
            // Starts in the disconnected layout, so the first click on the connection button takes
            // the connect branch.
            _connectedScreen = false;

            btRefresh.Select();
        }

        /// <summary>
        /// Both charts start with the left cursor selected, which matches the highlight given when
        /// cbCursorAL or cbCursorGL is toggled.
        /// </summary>
        private void InitializeVariables()
        {
            aCursorSelected = cursorSelected.Left;
            gCursorSelected = cursorSelected.Left;
        }

        /// <summary>
        /// The discovery delegates are built before DeviceScan because it subscribes them. The
        /// device event subscriptions come after the scan, so if DeviceScan throws, the exception
        /// is logged and those events stay unsubscribed.
        /// </summary>
        private void InitializeDevices()
        {
            // Scan Devices & Load available devices to list
            try
            {
                dataReceivedEventHandler = new EventHandler<DataReceivedEventArgs>(onDataReceived);
                endOfDiscoveryEventHandler = new EventHandler<EndOfDiscoveryEventArgs>(onEndOfDeviceDiscovery);
                DeviceScan();
                _device.ConnexionLostEventHandler += onConnexionLost;
                _device.AcquisitionCompletedEventHandler += onAcquisitionCompleted;
                _device.AdaptorLostEventHandler += onAdapterLost;
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex);
            }

        }

        /// <summary>
        /// Full export. 63 is the sum of all six channel bits used in
        /// cbExport_SelectedIndexChanged: 1+2+4 for acceleration and 8+16+32 for angular rate.
        /// </summary>
        private void Save(Acquisition acquisition)
        {
            Save(acquisition, 63);
        }

        /// <summary>
        /// Shows the dialog on the UI thread and writes the file on a thread-pool task, so the
        /// window stays responsive; cbExport is off for the duration. Each SaveData call returns
        /// true on success. An exception thrown inside the task surfaces at the await and lands in
        /// the catch. Every path ends by posting a status message and re-enabling cbExport.
        /// </summary>
        private async void Save(Acquisition acquisition, int channels)
        {
            UpdateState("En cours d'export des données. Veuillez ne pas fermer l'application.");
            cbExport.Enabled = false;

            string result = "null";

            // FilterIndex is 1-based and follows the order of this filter string. The two CSV
            // entries share the *.csv pattern and differ only by index, 2 for comma and 3 for
            // semicolon, which is how the separator is chosen.
            saveFileDialog.Filter = "Fichiers texte|*.txt|CSV (séparateur: virgule)|*.csv|CSV (séparateur: point-virgule)|*.csv|Classeur Excel|*.xlsx|Classeur Excel 97 - 2003|*.xls";

            saveFileDialog.FilterIndex = 1;

            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                            // The stream is opened inside the lambda, so OpenFile runs on the
                            // task's thread. The text and CSV writers take that stream, while the
                            // Excel writers below take the file name.
                            if (await Task.Factory.StartNew(() => SaveData.SaveText(saveFileDialog.OpenFile(), acquisition, channels)))
                            {
                                result = "Données exportées vers " + saveFileDialog.FileName;
                            }
                            else
                            {
                                result = "Un problème est survenu. les données n'ont pas été exportées.";
                            }

                            break;
                        case 2:
                            if (await Task.Factory.StartNew(() => SaveData.SaveCSVComa(saveFileDialog.OpenFile(), acquisition, channels)))
                            {
                                result = "Données exportées vers " + saveFileDialog.FileName;

                            }
                            else
                            {
                                result = "Un problème est survenu. les données n'ont pas été exportées.";
                            }
                            break;

                        case 3:
                            if (await Task.Factory.StartNew(() => SaveData.SaveCSVSemiColon(saveFileDialog.OpenFile(), acquisition, channels)))
                            {
                                result = "Données exportées vers " + saveFileDialog.FileName;

                            }
                            else
                            {
                                result = "Un problème est survenu. les données n'ont pas été exportées.";
                            }
                            break;

                        case 4:
                            if (await Task.Factory.StartNew(() => SaveData.SaveExcelOpenXML(saveFileDialog.FileName, acquisition, channels)))
                            {
                                result = "Données exportées vers " + saveFileDialog.FileName;

                            }
                            else
                            {
                                result = "Un problème est survenu. les données n'ont pas été exportées.";
                            }

                            break;

                        case 5:

                            if (await Task.Factory.StartNew(() => SaveData.SaveExcel(saveFileDialog.FileName, acquisition, channels)))
                            {
                                result = "Données exportées vers " + saveFileDialog.FileName;
                            }
                            else
                            {
                                result = "Un problème est survenu. les données n'ont pas été exportées.";
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Also reached when the chosen file cannot be opened, because OpenFile is
                    // called inside the awaited task.
                    result = "Il y a eu un problème lors de l'export: " + ex.Message;
                }
            }
            else
            {
                result = "Export annulé";
            }
            // After the await this method resumes on the UI thread, so UpdateState's Invoke runs
            // its update directly.
            UpdateState(result);
            cbExport.Enabled = true;
        }

        #endregion

        #region events Handling

        /// <summary>
        /// Rescans. DeviceScan disables the controls until the discovery callbacks turn them back
        /// on.
        /// </summary>
        private void bRefresh_Click(object sender, EventArgs e)
        {
            DeviceScan();
        }

        /// <summary>
        /// Toggles the connection: connect runs when neither the device nor the UI reports a
        /// connection, and any other state disconnects. OpenConnection and CloseConnection return
        /// status strings, which are shown as they are. The layout changes only when IsConnected
        /// confirms the new state, so a failed attempt leaves the previous layout.
        /// </summary>
        private void btConnectionControl_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (!_device.IsConnected() && !_connectedScreen)
            {
                _device.StopDeviceSearch();

                UpdateState("Connexion en cours, veuillez patienter");
                // The whole form is disabled during the OpenConnection call. UpdateState refreshes
                // the status strip first, so the waiting message is visible while the call runs.
                Enabled = false;
                _connectedScreen = false;
                UpdateState(_device.OpenConnection(cbDevices.SelectedItem.ToString()));
                Enabled = true;
                if (_device.IsConnected())
                {
                    btConnectionControl.Text = "Déconnecter";
                    btStartStop.Enabled = true;
                    btRefresh.Enabled = false;
                    cbDevices.Enabled = false;
                    // cbRangeAccelero is wired to SelectionChangeCommitted, which a code
                    // assignment does not raise. cbRangeGyro is wired to SelectedIndexChanged, so
                    // setting its index to 2 calls cbRange_SelectedIndexChanged and sends both
                    // defaults, ± 4 g and ± 2000 °/s, to the device.
                    cbRangeAccelero.SelectedIndex = 1;
                    cbRangeAccelero.Enabled = true;
                    cbRangeGyro.SelectedIndex = 2;
                    cbRangeGyro.Enabled = true;

                    cbAx.Enabled = true;
                    cbAy.Enabled = true;
                    cbAz.Enabled = true;
                    cbCursorA.Enabled = true;
                    cbCursorAL.Enabled = true;
                    cbCursorAR.Enabled = true;

                    cbGx.Enabled = true;
                    cbGy.Enabled = true;
                    cbGz.Enabled = true;
                    cbCursorG.Enabled = true;
                    cbCursorGL.Enabled = true;
                    cbCursorGR.Enabled = true;

                    // These assignments raise the CheckedChanged handlers only when the value
                    // actually changes. The series become visible, cbCursorA shows both cursor
                    // lines and their labels, and unchecking a cursor button that was left on
                    // hides its line again.
                    cbAx.Checked = true;
                    cbAy.Checked = true;
                    cbAz.Checked = true;

                    cbCursorA.Checked = true;
                    cbCursorAL.Checked = false;
                    cbCursorAR.Checked = false;

                    cbGx.Checked = true;
                    cbGy.Checked = true;
                    cbGz.Checked = true;

                    cbCursorG.Checked = true;
                    cbCursorGL.Checked = false;
                    cbCursorGR.Checked = false;

                    _connectedScreen = true;

                }
            }
            else
            {
                // Disconnect branch. It is also reached when the device has dropped but the UI is
                // still in its connected layout.
                _connectedScreen = false;
                UpdateState(_device.CloseConnection());
                if (!_device.IsConnected())
                {
                    btConnectionControl.Text = "Connecter";
                    btStartStop.Enabled = false;
                    // Export stays possible after disconnecting, once a run has measures.
                    cbExport.Enabled = _acquisition != null && _acquisition.Measures.Count > 0;
                    btRefresh.Enabled = true;
                    cbDevices.Enabled = true;
                    cbRangeAccelero.Enabled = false;
                    cbRangeGyro.Enabled = false;


                    cbAx.Enabled = false;
                    cbAy.Enabled = false;
                    cbAz.Enabled = false;

                    cbCursorA.Enabled = false;
                    cbCursorAL.Enabled = false;
                    cbCursorAR.Enabled = false;



                    cbGx.Enabled = false;
                    cbGy.Enabled = false;
                    cbGz.Enabled = false;

                    cbCursorG.Enabled = false;
                    cbCursorGL.Enabled = false;
                    cbCursorGR.Enabled = false;

                }
            }
            // Has the final say on refresh, overriding what the branches set: disabled while
            // connected, enabled after a disconnect or a failed connect.
            btRefresh.Enabled = !_connectedScreen;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Start and stop share this button. Start clears all ten series, resets the zoom, locks
        /// connection and export, and enters RefreshDisplay, which loops on the UI thread with
        /// Application.DoEvents. A second click is handled from inside that loop: it sees
        /// _acquiring true and only cancels the token, leaving RefreshDisplay to exit and clear the
        /// flag.
        /// </summary>
        private void btStartStop_Click(object sender, EventArgs e)
        {

            if (_device.IsConnected() & !_acquiring)
            {

                if (_device.IsConnected())
                {
                    // The zoom is undone before the series are cleared, so the new run is shown
                    // with automatic bottom-axis bounds.
                    tChartAccelero.Zoom.Undo();
                    tChartGyro.Zoom.Undo();
                    _flGyroX.Clear();
                    _flGyroY.Clear();
                    _flGyroZ.Clear();
                    _flCursorGL.Clear();
                    _flCursorGR.Clear();
                    _flAcceleroX.Clear();
                    _flAcceleroY.Clear();
                    _flAcceleroZ.Clear();
                    _flCursorAL.Clear();
                    _flCursorAR.Clear();
                    _acquiring = true;
                    btStartStop.Text = "Stopper Acquisition";
                    btConnectionControl.Enabled = false;
                    cbExport.Enabled = false;
                    tChartAccelero.Enabled = true;
                    tChartGyro.Enabled = true;

                    _source = new CancellationTokenSource();
                    // The same token goes to the device and to RefreshDisplay.
                    _device.LaunchAcquisition(_source.Token);
                    RefreshDisplay(_source.Token);

                }
                else
                {

                    tsStatusLabel.Text = "Problème de connexion. Veuillez reconnecter le module";
                }
            }
            else
            {
                if (_acquiring)
                {
                    _source.Cancel();
                    tsStatusLabel.Text = "Acquisition stoppée";
                    btStartStop.Text = "Débuter Acquisition";
                    btConnectionControl.Enabled = true;
                    // Export is re-enabled at stop. DisplayAcquisition also enables it when the
                    // device reports completion with measures.
                    cbExport.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread and keeps it alive with Application.DoEvents, so the start and
        /// stop buttons and the charts still respond while it loops. The loop ends when the device
        /// stops acquiring or the token is cancelled, and _acquiring is cleared on both exit paths
        /// below.
        /// </summary>
        private void RefreshDisplay(CancellationToken token)
        {
            // Waits at most about 1000 polls of 1 ms for the device to report that it is
            // acquiring. If it never does, the run is cancelled and the method returns without
            // plotting anything, ready for a new start.
            int cnt = 1000;
            while (!_device.IsAcquiring())
            {
                Thread.Sleep(1);
                cnt--;
                if (cnt == 0)
                {
                    _source.Cancel();
                    _acquiring = false;
                    return;
                }
            }
            Measure measure;
            TimeSpan delay;
            DateTime startTime;

            // Running extremes over every measure of the run, kept across iterations. The axis
            // bounds are these values plus 10% of their magnitude: yAccMax = 2.0 gives a top of
            // 2.2, and yAccMin = -1.5 gives a bottom of -1.65. Because yAccMax starts at 0, the
            // upper bound never drops below 0.
            double yAccMax = 0;
            double yAccMin = 128;
            double yRateMax = 0;
            double yRateMin = 128;

            // The first measure fixes the time origin, so every later point is plotted relative to
            // it and the first point sits at x = 0. The plotted measures are kept in _acquisition,
            // which the zoom synchronisation reads while the run goes on.
            measure = _device.GetMeasure();
            startTime = measure.TimeStamp;
            _acquisition = new Acquisition();
            _acquisition.AddMeasure(measure);

            delay = measure.TimeStamp - startTime;

            // AutoRepaint is off while the six points and four bounds change, then a single
            // Refresh per chart draws them all, instead of one repaint per change.
            tChartGyro.AutoRepaint = false;
            tChartAccelero.AutoRepaint = false;
            _flGyroX.Add(delay.TotalMilliseconds, measure.angularRateX, Color.Red);
            _flGyroY.Add(delay.TotalMilliseconds, measure.angularRateY, Color.Green);
            _flGyroZ.Add(delay.TotalMilliseconds, measure.angularRateZ, Color.Blue);
            _flAcceleroX.Add(delay.TotalMilliseconds, measure.accX, Color.Red);
            _flAcceleroY.Add(delay.TotalMilliseconds, measure.accY, Color.Green);
            _flAcceleroZ.Add(delay.TotalMilliseconds, measure.accZ, Color.Blue);

            yRateMax = Math.Max(Math.Max(Math.Max(measure.angularRateX, measure.angularRateY), measure.angularRateZ), yRateMax);
            tChartGyro.Axes.Left.Maximum = yRateMax + (Math.Abs(yRateMax)) * 0.1;
            yRateMin = Math.Min(Math.Min(Math.Min(measure.angularRateX, measure.angularRateY), measure.angularRateZ), yRateMin);
            tChartGyro.Axes.Left.Minimum = yRateMin - (Math.Abs(yRateMin)) * 0.1;
            yAccMax = Math.Max(Math.Max(Math.Max(measure.accX, measure.accY), measure.accZ), yAccMax);
            tChartAccelero.Axes.Left.Maximum = yAccMax + (Math.Abs(yAccMax)) * 0.1;
            yAccMin = Math.Min(Math.Min(Math.Min(measure.accX, measure.accY), measure.accZ), yAccMin);
            tChartAccelero.Axes.Left.Minimum = yAccMin - (Math.Abs(yAccMin)) * 0.1;
            tChartGyro.AutoRepaint = true;
            tChartAccelero.AutoRepaint = true;
            tChartGyro.Refresh();
            tChartAccelero.Refresh();

            // Each pass takes one measure, stores it and plots it at its offset in seconds from
            // the first measure. It then widens the axis bounds and pumps pending messages, so
            // clicks, including stop, are handled.
            while (_device.IsAcquiring() && !token.IsCancellationRequested)
            {
                measure = _device.GetMeasure();
                _acquisition.AddMeasure(measure);
                delay = measure.TimeStamp - startTime;
                tChartGyro.AutoRepaint = false;
                tChartAccelero.AutoRepaint = false;
                // X is in seconds: a measure taken 1500 ms after the first one is plotted at 1.5.
                _flGyroX.Add(delay.TotalMilliseconds / 1000.0, measure.angularRateX, Color.Red);
                _flGyroY.Add(delay.TotalMilliseconds / 1000.0, measure.angularRateY, Color.Green);
                _flGyroZ.Add(delay.TotalMilliseconds / 1000.0, measure.angularRateZ, Color.Blue);
                _flAcceleroX.Add(delay.TotalMilliseconds / 1000.0, measure.accX, Color.Red);
                _flAcceleroY.Add(delay.TotalMilliseconds / 1000.0, measure.accY, Color.Green);
                _flAcceleroZ.Add(delay.TotalMilliseconds / 1000.0, measure.accZ, Color.Blue);

                yRateMax = Math.Max(Math.Max(Math.Max(measure.angularRateX, measure.angularRateY), measure.angularRateZ), yRateMax);
                tChartGyro.Axes.Left.Maximum = yRateMax + (Math.Abs(yRateMax)) * 0.1;
                yRateMin = Math.Min(Math.Min(Math.Min(measure.angularRateX, measure.angularRateY), measure.angularRateZ), yRateMin);
                tChartGyro.Axes.Left.Minimum = yRateMin - (Math.Abs(yRateMin)) * 0.1;
                yAccMax = Math.Max(Math.Max(Math.Max(measure.accX, measure.accY), measure.accZ), yAccMax);
                tChartAccelero.Axes.Left.Maximum = yAccMax + (Math.Abs(yAccMax)) * 0.1;
                yAccMin = Math.Min(Math.Min(Math.Min(measure.accX, measure.accY), measure.accZ), yAccMin);
                tChartAccelero.Axes.Left.Minimum = yAccMin - (Math.Abs(yAccMin)) * 0.1;
                tChartGyro.AutoRepaint = true;
                tChartAccelero.AutoRepaint = true;
                tChartGyro.Refresh();
                tChartAccelero.Refresh();

                // Shows the minutes, seconds and milliseconds components of the offset. An offset
                // of 75250 ms reads "1 min 15 s 250 ms".
                tsStatusLabel.Text = "Temps écoulé : " + delay.Minutes.ToString() + " min " + delay.Seconds.ToString() + " s " + delay.Milliseconds.ToString() + " ms";
                Application.DoEvents();
            }
            _acquiring = false;
        }

        /// <summary>
        /// Called from onAcquisitionCompleted. Invoke runs the body on the form's thread and blocks
        /// the caller until it finishes. The body discards the live record, takes the device's
        /// stored acquisition and, if it has measures, replots all six data series from scratch
        /// with fresh axis bounds. The cursor series are left untouched. With no measures, the
        /// charts and buttons stay as they were.
        /// </summary>
        private void DisplayAcquisition()
        {
            Func<int> display = () =>
            {
                if (_acquisition != null)
                {
                    _acquisition.ClearAcquisition();
                    _acquisition = new Acquisition();
                }
                _acquisition = _device.GetAcquisition();
                if (_acquisition.Measures.Count > 0)
                {
                    cbExport.Enabled = true;
                    TimeSpan delay = new TimeSpan(0);
                    // Offsets are measured from the acquisition's starting time. After the loop,
                    // delay holds the last measure's offset, which the status line reports as the
                    // run's duration.
                    DateTime startTime = _acquisition.GetStartingTime();

                    tChartGyro.AutoRepaint = false;
                    tChartAccelero.AutoRepaint = false;
                    _flGyroX.Clear();
                    _flGyroY.Clear();
                    _flGyroZ.Clear();
                    _flAcceleroX.Clear();
                    _flAcceleroY.Clear();
                    _flAcceleroZ.Clear();

                    foreach (Measure measure in _acquisition.GetMeasures())
                    {
                        delay = measure.TimeStamp - startTime;
                        _flGyroX.Add(delay.TotalMilliseconds / 1000.0, measure.angularRateX, Color.Red);
                        _flGyroY.Add(delay.TotalMilliseconds / 1000.0, measure.angularRateY, Color.Green);
                        _flGyroZ.Add(delay.TotalMilliseconds / 1000.0, measure.angularRateZ, Color.Blue);
                        _flAcceleroX.Add(delay.TotalMilliseconds / 1000.0, measure.accX, Color.Red);
                        _flAcceleroY.Add(delay.TotalMilliseconds / 1000.0, measure.accY, Color.Green);
                        _flAcceleroZ.Add(delay.TotalMilliseconds / 1000.0, measure.accZ, Color.Blue);
                    }

                    // The bounds come from the three series' data, with the same 10% margin as
                    // RefreshDisplay: if ωz peaks at 300, the top is 330.
                    double ymax = Math.Max(Math.Max(_flGyroX.MaxYValue(), _flGyroY.MaxYValue()), _flGyroZ.MaxYValue());
                    tChartGyro.Axes.Left.Maximum = ymax + (Math.Abs(ymax)) * 0.1;
                    double ymin = Math.Min(Math.Min(_flGyroX.MinYValue(), _flGyroY.MinYValue()), _flGyroZ.MinYValue());
                    tChartGyro.Axes.Left.Minimum = ymin - (Math.Abs(ymin)) * 0.1;


                    ymax = Math.Max(Math.Max(_flAcceleroX.MaxYValue(), _flAcceleroY.MaxYValue()), _flAcceleroZ.MaxYValue());
                    tChartAccelero.Axes.Left.Maximum = ymax + (Math.Abs(ymax)) * 0.1;
                    ymin = Math.Min(Math.Min(_flAcceleroX.MinYValue(), _flAcceleroY.MinYValue()), _flAcceleroZ.MinYValue());
                    tChartAccelero.Axes.Left.Minimum = ymin - (Math.Abs(ymin)) * 0.1;


                    tChartGyro.AutoRepaint = true;
                    tChartAccelero.AutoRepaint = true;
                    tChartGyro.Refresh();
                    tChartAccelero.Refresh();

                    // After a lost connection the data stays available for export, but start and
                    // range selection are disabled.
                    if (!_device.IsConnexionLost())
                    {
                        tsStatusLabel.Text = "L'acquisition a duré : " + delay.Minutes.ToString() + " min " + delay.Seconds.ToString() + " s " + delay.Milliseconds.ToString() + " ms";
                    }
                    else
                    {
                        btStartStop.Enabled = false;
                        cbRangeAccelero.Enabled = false;
                        cbRangeGyro.Enabled = false;
                        tsStatusLabel.Text = "Connexion perdue avec le module. Veuillez sauvegarder l'acquisition en cours et redémarrer le logiciel";
                    }
                }
                return 0;
            };
            this.Invoke(display);
        }

        /// <summary>
        /// Asks for confirmation, and "No" cancels the close. Otherwise a running acquisition is
        /// cancelled and waited for before the device is disposed. Any exception during that
        /// shutdown is swallowed, so the form still closes.
        /// </summary>
        private void displayForm_Closing(object sender, FormClosingEventArgs e)
        {
            DialogResult res = MessageBox.Show("Voulez vous vraiment quitter?", "DrariRix", MessageBoxButtons.YesNo);
            if (res == DialogResult.No)
                e.Cancel = true;
            else
            {
                try
                {
                    if (_device != null)
                    {
                        if (_device.IsAcquiring())
                        {
                            // The run is not replotted: DisplayAcquisition would Invoke onto this
                            // thread while it waits below.
                            _device.AcquisitionCompletedEventHandler -= onAcquisitionCompleted;
                            _source.Cancel();
                            // Blocks the UI thread until the device's acquisition task ends.
                            _device.WaitForEndOfAcquisitionTask();
                        }
                        _device.Dispose();

                    }
                }
                catch { }
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Sends both combo indexes to the device and, if that succeeds, reads the configuration
        /// back and shows what the device reports. The out call overwrites the initial values of
        /// acc and gyro. Setting cbRangeGyro.SelectedIndex to a different value raises this handler
        /// again. The chain settles once the device reports the indexes already shown, because
        /// assigning an unchanged index raises no event.
        /// </summary>
        private void cbRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_device.IsConnected() && SetMeasureRangesConfiguration())
            {
                int acc = cbRangeAccelero.SelectedIndex;
                int gyro = cbRangeGyro.SelectedIndex;
                if (_device.GetMeasureRangesConfiguration(out acc, out gyro))
                {
                    cbRangeAccelero.SelectedIndex = acc;
                    cbRangeGyro.SelectedIndex = gyro;
                }
            }

        }

        private void cbExport_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cbExport.SelectedIndex)
            {
                case 0:
                    // Selection export. The window runs from the smaller of the two charts'
                    // bottom-axis minimums to the larger of their maximums, in seconds from the
                    // start. The first loop skips measures at or before the minimum, and the
                    // second collects those strictly before the maximum. For example, measures at
                    // 0, 0.1, 0.2 and 0.3 s with a window of 0.05 to 0.25 keep 0.1 and 0.2.
                    int measureIndex = 0;
                    int channels = 0;
                    DateTime startTime = _acquisition.GetStartingTime();
                    TimeSpan delay = _acquisition.Measures[measureIndex].TimeStamp - startTime;
                    double min = Math.Min(tChartGyro.Axes.Bottom.Minimum, tChartAccelero.Axes.Bottom.Minimum);
                    while (min >= delay.TotalSeconds)
                    {
                        measureIndex += 1;
                        delay = _acquisition.Measures[measureIndex].TimeStamp - startTime;
                    }

                    // delay here is the offset of the first measure after the window start.
                    Acquisition acquisitionPartial = new Acquisition(delay);

                    double max = Math.Max(tChartAccelero.Axes.Bottom.Maximum, tChartGyro.Axes.Bottom.Maximum);

                    while (max > delay.TotalSeconds)
                    {
                        acquisitionPartial.Measures.Add(_acquisition.Measures[measureIndex]);
                        if (measureIndex >= _acquisition.Measures.Count - 1)
                            break;
                        measureIndex++;
                        delay = _acquisition.Measures[measureIndex].TimeStamp - startTime;
                    }

                    // Channel mask built from what is shown: ax 1, ay 2, az 4, ωx 8, ωy 16, ωz 32.
                    // With only ax and ωz visible the mask is 33; with all six it is 63, the same
                    // as a full export.
                    if (tChartAccelero.Series[0].Visible)
                    {
                        channels += 1;
                    }
                    if (tChartAccelero.Series[1].Visible)
                    {
                        channels += 2;
                    }
                    if (tChartAccelero.Series[2].Visible)
                    {
                        channels += 4;
                    }
                    if (tChartGyro.Series[0].Visible)
                    {
                        channels += 8;
                    }
                    if (tChartGyro.Series[1].Visible)
                    {
                        channels += 16;
                    }
                    if (tChartGyro.Series[2].Visible)
                    {
                        channels += 32;
                    }

                    Save(acquisitionPartial, channels);

                    break;
                // A full export always writes all six channels, whatever is hidden on the charts.
                case 1:
                    Save(_acquisition);
                    break;

                default:
                    Save(_acquisition);
                    break;
            }
            // The choice is cleared again, handler detached, so picking the same export next time
            // raises the event too.
            cbExport.SelectedIndexChanged -= cbExport_SelectedIndexChanged;
            cbExport.SelectedIndex = -1;
            cbExport.SelectedIndexChanged += cbExport_SelectedIndexChanged;
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            Save(_acquisition);
        }

        /// <summary>
        /// Each channel button shows or hides one series. The same Visible flags decide the channel
        /// mask of a selection export.
        /// </summary>
        private void cbAx_CheckedChanged(object sender, EventArgs e)
        {
            tChartAccelero.Series[0].Visible = ((CheckBox)sender).Checked;
        }

        private void cbAy_CheckedChanged(object sender, EventArgs e)
        {
            tChartAccelero.Series[1].Visible = ((CheckBox)sender).Checked;
        }

        private void cbAz_CheckedChanged(object sender, EventArgs e)
        {
            tChartAccelero.Series[2].Visible = ((CheckBox)sender).Checked;
        }

        private void cbGx_CheckedChanged(object sender, EventArgs e)
        {
            tChartGyro.Series[0].Visible = ((CheckBox)sender).Checked;
        }

        private void cbGy_CheckedChanged(object sender, EventArgs e)
        {
            tChartGyro.Series[1].Visible = ((CheckBox)sender).Checked;
        }

        private void cbGz_CheckedChanged(object sender, EventArgs e)
        {
            tChartGyro.Series[2].Visible = ((CheckBox)sender).Checked;
        }

        /// <summary>
        /// Wired to cbCursorAL, so sender is that button and the mirroring assignment below changes
        /// nothing. Toggling it on or off makes the left cursor the one the next chart click moves.
        /// It also shows or hides that cursor's line and labels and highlights its button. Δt is
        /// shown only when both cursors are on.
        /// </summary>
        private void cbAtL_CheckedChanged(object sender, EventArgs e)
        {
            aCursorSelected = cursorSelected.Left;
            cbCursorAL.Checked = ((CheckBox)sender).Checked;
            _flCursorAL.Visible = ((CheckBox)sender).Checked;
            lbAxL.Visible = ((CheckBox)sender).Checked;
            lbAyL.Visible = ((CheckBox)sender).Checked;
            lbAzL.Visible = ((CheckBox)sender).Checked;
            lbAtL.Visible = ((CheckBox)sender).Checked;

            if (aCursorSelected == cursorSelected.Left)
            {
                cbCursorAL.BackColor = Color.FromArgb(175, 150, 50, 200);
                cbCursorAR.BackColor = Color.FromArgb(255, 240, 240, 240);
            }

            if (cbCursorAL.Checked & cbCursorAR.Checked)
            {
                lbADeltat.Visible = true;
            }
            else
            {
                lbADeltat.Visible = false;
            }
        }

        /// <summary>
        /// Right-cursor counterpart of cbAtL_CheckedChanged. It selects the right cursor and moves
        /// the highlight to its button.
        /// </summary>
        private void cbAtR_CheckedChanged(object sender, EventArgs e)
        {
            aCursorSelected = cursorSelected.Right;
            cbCursorAR.Checked = ((CheckBox)sender).Checked;
            _flCursorAR.Visible = ((CheckBox)sender).Checked;
            lbAxR.Visible = ((CheckBox)sender).Checked;
            lbAyR.Visible = ((CheckBox)sender).Checked;
            lbAzR.Visible = ((CheckBox)sender).Checked;
            lbAtR.Visible = ((CheckBox)sender).Checked;

            if (aCursorSelected == cursorSelected.Right)
            {
                cbCursorAL.BackColor = Color.FromArgb(255, 240, 240, 240);
                cbCursorAR.BackColor = Color.FromArgb(175, 150, 50, 200);
            }

            if (cbCursorAL.Checked & cbCursorAR.Checked)
            {
                lbADeltat.Visible = true;
            }
            else
            {
                lbADeltat.Visible = false;
            }

        }

        /// <summary>
        /// Master cursor toggle. It shows or hides both cursor lines and every readout label at
        /// once, without changing the Gauche/Droit check states.
        /// </summary>
        private void cbAt_CheckedChanged(object sender, EventArgs e)
        {

            if (((CheckBox)sender).Checked)
            {
                _flCursorAL.Visible = true;
                _flCursorAR.Visible = true;
                lbAxL.Visible = true;
                lbAyL.Visible = true;
                lbAzL.Visible = true;
                lbAtL.Visible = true;
                lbAxR.Visible = true;
                lbAyR.Visible = true;
                lbAzR.Visible = true;
                lbAtR.Visible = true;
                lbADeltat.Visible = true;

            }
            else
            {
                _flCursorAL.Visible = false;
                _flCursorAR.Visible = false;
                lbAxL.Visible = false;
                lbAyL.Visible = false;
                lbAzL.Visible = false;
                lbAtL.Visible = false;
                lbAxR.Visible = false;
                lbAyR.Visible = false;
                lbAzR.Visible = false;
                lbAtR.Visible = false;
                lbADeltat.Visible = false;

            }
        }

        /// <summary>
        /// Same as cbAtL_CheckedChanged, for the angular-rate chart.
        /// </summary>
        private void cbGtL_CheckedChanged(object sender, EventArgs e)
        {
            gCursorSelected = cursorSelected.Left;
            cbCursorGL.Checked = ((CheckBox)sender).Checked;
            _flCursorGL.Visible = ((CheckBox)sender).Checked;
            lbGxL.Visible = ((CheckBox)sender).Checked;
            lbGyL.Visible = ((CheckBox)sender).Checked;
            lbGzL.Visible = ((CheckBox)sender).Checked;
            lbGtL.Visible = ((CheckBox)sender).Checked;

            if (gCursorSelected == cursorSelected.Left)
            {
                cbCursorGL.BackColor = Color.FromArgb(175, 150, 50, 200);
                cbCursorGR.BackColor = Color.FromArgb(255, 240, 240, 240);
            }

            if (cbCursorGL.Checked & cbCursorGR.Checked)
            {
                lbGDeltat.Visible = true;
            }
            else
            {
                lbGDeltat.Visible = false;
            }
        }

        private void cbGtR_CheckedChanged(object sender, EventArgs e)
        {
            gCursorSelected = cursorSelected.Right;
            cbCursorGR.Checked = ((CheckBox)sender).Checked;
            _flCursorGR.Visible = ((CheckBox)sender).Checked;
            lbGxR.Visible = ((CheckBox)sender).Checked;
            lbGyR.Visible = ((CheckBox)sender).Checked;
            lbGzR.Visible = ((CheckBox)sender).Checked;
            lbGtR.Visible = ((CheckBox)sender).Checked;

            if (gCursorSelected == cursorSelected.Right)
            {
                cbCursorGR.BackColor = Color.FromArgb(175, 150, 50, 200);
                cbCursorGL.BackColor = Color.FromArgb(255, 240, 240, 240);
            }

            if (cbCursorGL.Checked & cbCursorGR.Checked)
            {
                lbGDeltat.Visible = true;
            }
            else
            {
                lbGDeltat.Visible = false;
            }


        }

        /// <summary>
        /// Same as cbAt_CheckedChanged, for the angular-rate chart.
        /// </summary>
        private void cbGt_CheckedChanged(object sender, EventArgs e)
        {

            if (((CheckBox)sender).Checked)
            {
                _flCursorGL.Visible = true;
                _flCursorGR.Visible = true;
                lbGxL.Visible = true;
                lbGyL.Visible = true;
                lbGzL.Visible = true;
                lbGtL.Visible = true;
                lbGxR.Visible = true;
                lbGyR.Visible = true;
                lbGzR.Visible = true;
                lbGtR.Visible = true;
                lbGDeltat.Visible = true;

            }
            else
            {
                _flCursorGL.Visible = false;
                _flCursorGR.Visible = false;
                lbGxL.Visible = false;
                lbGyL.Visible = false;
                lbGzL.Visible = false;
                lbGtL.Visible = false;
                lbGxR.Visible = false;
                lbGyR.Visible = false;
                lbGzR.Visible = false;
                lbGtR.Visible = false;
                lbGDeltat.Visible = false;

            }
        }

        /// <summary>
        /// Returns both charts to their unzoomed view and stretches the cursor lines to the
        /// restored left-axis bounds.
        /// </summary>
        private void btAdjust_Click(object sender, EventArgs e)
        {
            tChartAccelero.Zoom.Undo();
            tChartGyro.Zoom.Undo();
            RedrawAcceleroCursors();
            RedrawGyroCursors();
        }

        /// <summary>
        /// A user zoom changes the left-axis bounds, so the cursor lines are rebuilt to span them,
        /// and the adjust button becomes available.
        /// </summary>
        private void tChartAccelero_zoomed(object sender, EventArgs e)
        {
            RedrawAcceleroCursors();
            btAdjust.Enabled = true;
        }

        private void tChartGyro_zoomed(object sender, EventArgs e)
        {
            RedrawGyroCursors();
            btAdjust.Enabled = true;
        }

        /// <summary>
        /// The adjust button is turned off only when neither chart is still zoomed, because one
        /// button restores both.
        /// </summary>
        private void tChart_UndoneZoom(object sender, EventArgs e)
        {
            if (!tChartAccelero.Zoom.Zoomed && !tChartGyro.Zoom.Zoomed)
            {
                btAdjust.Enabled = false;
            }
            RedrawAcceleroCursors();
            RedrawGyroCursors();
        }

        /// <summary>
        /// Handles Click, with the event args cast to MouseEventArgs, whereas the gyro chart uses
        /// MouseClick. A left click snaps the selected cursor to a sample and fills that cursor's
        /// readouts. A right click opens the context menu.
        /// </summary>
        private void tChartAccelero_Click(object sender, EventArgs e)
        {
            MouseEventArgs mea = (MouseEventArgs)e;

            if (mea.Button == MouseButtons.Left)
            {

                // The pixel X, adjusted by the chart margins, is converted to an axis value.
                // Clicks past the last sample's time are ignored.
                if (tChartAccelero.Axes.Bottom.CalcPosPoint(mea.X - tChartAccelero.Margin.Left + tChartAccelero.Margin.Right) < _flAcceleroX.MaxXValue())
                {
                    int i = 0;
                    int ifin = 0;
                    double xValue = 0;
                    // Linear scan that picks the last sample strictly before the click, or index 0
                    // if there is none. With samples at 0.0, 0.1 and 0.2 s, a click at 0.15 stops
                    // at i = 2 and picks 0.1 s, while a click exactly at 0.1 picks 0.0 s.
                    while (tChartAccelero.Axes.Bottom.CalcPosPoint(mea.X - tChartAccelero.Margin.Left + tChartAccelero.Margin.Right) > _flAcceleroX[i].X)
                    {
                        i++;
                    }
                    if (i > 0)
                    {
                        ifin = i - 1;
                    }
                    else
                    {
                        ifin = 0;
                    }
                    xValue = _flAcceleroX[ifin].X;
                    // The line's ends span the extremes of all three series plus 10%, the same
                    // margin the axes use, so the line covers the full data height.
                    double yMax = _flAcceleroX.MaxYValue();
                    if (yMax < _flAcceleroY.MaxYValue())
                    {
                        yMax = _flAcceleroY.MaxYValue();
                    }
                    if (yMax < _flAcceleroZ.MaxYValue())
                    {
                        yMax = _flAcceleroZ.MaxYValue();
                    }
                    yMax = yMax + (Math.Abs(yMax) * 0.1);

                    double yMin = _flAcceleroX.MinYValue();
                    if (yMin > _flAcceleroY.MinYValue())
                    {
                        yMin = _flAcceleroY.MinYValue();
                    }
                    if (yMin > _flAcceleroZ.MinYValue())
                    {
                        yMin = _flAcceleroZ.MinYValue();
                    }
                    yMin = yMin - (Math.Abs(yMin) * 0.1);

                    tChartAccelero.AutoRepaint = false;
                    if (aCursorSelected == cursorSelected.Left)
                    {
                        if (!cbCursorAL.Checked)
                        {
                            // Checking the button here raises cbAtL_CheckedChanged, which shows
                            // the left readouts and keeps the left cursor selected.
                            cbCursorAL.Checked = true;
                        }
                        // Time is shown to 4 decimals and acceleration to 3. All three values come
                        // from the same sample index, since the three series were filled together.
                        lbAtL.Text = Math.Round(xValue, 4).ToString() + " sec";
                        lbAxL.Text = Math.Round(_flAcceleroX[ifin].Y, 3).ToString() + ' ' + Measure.accelerationUnit;
                        lbAyL.Text = Math.Round(_flAcceleroY[ifin].Y, 3).ToString() + ' ' + Measure.accelerationUnit;
                        lbAzL.Text = Math.Round(_flAcceleroZ[ifin].Y, 3).ToString() + ' ' + Measure.accelerationUnit;
                        _flCursorAL.Clear();
                        _flCursorAL.Add(xValue, yMax);
                        _flCursorAL.Add(xValue, yMin);
                    }
                    else if (aCursorSelected == cursorSelected.Right)
                    {
                        if (!cbCursorAR.Checked)
                        {
                            cbCursorAR.Checked = true;
                        }
                        lbAtR.Text = Math.Round(xValue, 4).ToString() + " sec";
                        lbAxR.Text = Math.Round(_flAcceleroX[ifin].Y, 3).ToString() + ' ' + Measure.accelerationUnit;
                        lbAyR.Text = Math.Round(_flAcceleroY[ifin].Y, 3).ToString() + ' ' + Measure.accelerationUnit;
                        lbAzR.Text = Math.Round(_flAcceleroZ[ifin].Y, 3).ToString() + ' ' + Measure.accelerationUnit;
                        _flCursorAR.Clear();
                        _flCursorAR.Add(xValue, yMax);
                        _flCursorAR.Add(xValue, yMin);
                    }
                    if (cbCursorAL.Checked && cbCursorAR.Checked)
                    {
                        // Δt is right minus left, so it is negative when the right cursor sits
                        // before the left one: left at 0.5 s and right at 0.2 s give -0.3 sec.
                        lbADeltat.Text = "Δt = " + Math.Round(_flCursorAR[0].X - _flCursorAL[0].X, 4).ToString() + " sec";
                    }
                    else
                    {
                        lbADeltat.Text = "";
                    }
                    tChartAccelero.AutoRepaint = true;
                    tChartAccelero.Refresh();
                }
            }
            // A right click opens the chart's context menu at the pointer, whatever the cursor
            // state.
            if (mea.Button == MouseButtons.Right)
            {
                cmsAccelero.Show(tChartAccelero.PointToScreen(mea.Location));
                cmsAccelero.Visible = true;
            }

        }

        /// <summary>
        /// Same logic as tChartAccelero_Click, for angular rate, with values rounded to whole
        /// units. A left click places a cursor only while cbCursorG is enabled, which is between
        /// connecting and disconnecting.
        /// </summary>
        private void tChartGyro_MouseClick(object sender, MouseEventArgs e)
        {
            {
                if (e.Button == MouseButtons.Left && cbCursorG.Enabled)
                {

                    if (tChartGyro.Axes.Bottom.CalcPosPoint(e.X - tChartGyro.Margin.Left + tChartGyro.Margin.Right) < _flGyroX.MaxXValue())
                    {
                        int i = 0;
                        int ifin = 0;
                        double xValue = 0;

                        while (tChartGyro.Axes.Bottom.CalcPosPoint(e.X - tChartGyro.Margin.Left + tChartGyro.Margin.Right) > _flGyroX[i].X)
                        {
                            i++;
                        }

                        if (i > 0)
                        {
                            ifin = i - 1;
                        }
                        else
                        {
                            ifin = 0;
                        }

                        xValue = _flGyroX[ifin].X;
                        double yMax = _flGyroX.MaxYValue();
                        if (yMax < _flGyroY.MaxYValue())
                        {
                            yMax = _flGyroY.MaxYValue();
                        }
                        if (yMax < _flGyroZ.MaxYValue())
                        {
                            yMax = _flGyroZ.MaxYValue();
                        }
                        yMax = yMax + (Math.Abs(yMax) * 0.1);

                        double yMin = _flGyroX.MinYValue();
                        if (yMin > _flGyroY.MinYValue())
                        {
                            yMin = _flGyroY.MinYValue();
                        }
                        if (yMin > _flGyroZ.MinYValue())
                        {
                            yMin = _flGyroZ.MinYValue();
                        }
                        yMin = yMin - (Math.Abs(yMin) * 0.1);

                        tChartGyro.AutoRepaint = false;
                        if (gCursorSelected == cursorSelected.Left)
                        {
                            if (!cbCursorGL.Checked)
                            {
                                cbCursorGL.Checked = true;
                            }
                            lbGtL.Text = Math.Round(xValue, 4).ToString() + " sec";
                            lbGxL.Text = Math.Round(_flGyroX[ifin].Y, 0).ToString() + ' ' + Measure.angularRateUnit;
                            lbGyL.Text = Math.Round(_flGyroY[ifin].Y, 0).ToString() + ' ' + Measure.angularRateUnit;
                            lbGzL.Text = Math.Round(_flGyroZ[ifin].Y, 0).ToString() + ' ' + Measure.angularRateUnit;
                            _flCursorGL.Clear();
                            _flCursorGL.Add(xValue, yMax);
                            _flCursorGL.Add(xValue, yMin);
                        }
                        else if (gCursorSelected == cursorSelected.Right)
                        {
                            if (!cbCursorGR.Checked)
                            {
                                cbCursorGR.Checked = true;
                            }
                            lbGtR.Text = Math.Round(xValue, 4).ToString() + " sec";
                            lbGxR.Text = Math.Round(_flGyroX[ifin].Y, 0).ToString() + ' ' + Measure.angularRateUnit;
                            lbGyR.Text = Math.Round(_flGyroY[ifin].Y, 0).ToString() + ' ' + Measure.angularRateUnit;
                            lbGzR.Text = Math.Round(_flGyroZ[ifin].Y, 0).ToString() + ' ' + Measure.angularRateUnit;
                            _flCursorGR.Clear();
                            _flCursorGR.Add(xValue, yMax);
                            _flCursorGR.Add(xValue, yMin);
                        }
                        if (cbCursorGL.Checked && cbCursorGR.Checked)
                        {
                            lbGDeltat.Text = "Δt = " + Math.Round(_flCursorGR[0].X - _flCursorGL[0].X, 4).ToString() + " sec";
                        }
                        else
                        {
                            lbGDeltat.Text = "";
                        }
                        tChartGyro.AutoRepaint = true;
                        tChartGyro.Refresh();
                    }
                }
                if (e.Button == MouseButtons.Right)
                {
                    cmsGyro.Show(tChartGyro.PointToScreen(e.Location));
                    cmsGyro.Visible = true;
                }
            }
        }

        /// <summary>
        /// Zooms the acceleration chart to the time window shown on the angular-rate chart, with Y
        /// fitted to the acceleration measures in that window. If the angular-rate chart is not
        /// zoomed, it unzooms instead. The Zoomed handler is detached around the zoom made in code,
        /// and the cursors are redrawn once at the end. Removing a new EventHandler works because
        /// delegates compare equal by target and method.
        /// </summary>
        private void onClickAcceleroZoomSync(object sender, MouseEventArgs e)
        {
            // uninscribe zoom event of tChartAccelero
            tChartAccelero.Zoomed -= new EventHandler(tChartAccelero_zoomed);
            if (tChartGyro.Zoom.Zoomed)
            {

                tChartAccelero.AutoRepaint = false;
                // calc xmin & xmax of Gyro zoom
                int xMin = tChartAccelero.Axes.Bottom.CalcXPosValue(tChartGyro.Axes.Bottom.Minimum);
                int xMax = tChartAccelero.Axes.Bottom.CalcXPosValue(tChartGyro.Axes.Bottom.Maximum);

                // calc yMax & yMin of specified xMin / xMax
                int yMin;
                int yMax;
                double yMinValue;
                double yMaxValue;

                // Y comes from _acquisition rather than from the series, by scanning the measures
                // whose time falls in the window. The value bounds are then converted to this
                // chart's pixel positions, because ZoomRect takes a pixel rectangle.
                GetAcceleroYMinMaxZoom(tChartGyro.Axes.Bottom.Minimum, tChartGyro.Axes.Bottom.Maximum, out yMinValue, out yMaxValue);
                yMin = tChartAccelero.Axes.Left.CalcYPosValue(yMinValue);
                yMax = tChartAccelero.Axes.Left.CalcYPosValue(yMaxValue);

                // do zoom
                int height = yMax - yMin;
                int width = xMax - xMin;
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(xMin, yMin, width, height);
                tChartAccelero.Zoom.ZoomRect(rect);
                tChartAccelero.AutoRepaint = true;
                tChartAccelero.Refresh();

            }
            else
            {
                // undone zoom
                tChartAccelero.Zoom.Undo();
            }

            // Inscribe zoom event of tChartAccelero
            tChartAccelero.Zoomed += new EventHandler(tChartAccelero_zoomed);

            RedrawAcceleroCursors();
        }

        /// <summary>
        /// Undoing the zoom changes the left-axis bounds, so the cursors are rebuilt to span them.
        /// </summary>
        private void onClickAcceleroUnZoom(object sender, MouseEventArgs e)
        {
            tChartAccelero.Zoom.Undo();
            RedrawAcceleroCursors();
        }

        /// <summary>
        /// Captures an area the size of the chart from the top-left of its split container, which
        /// is the chart panel, and puts it on the clipboard.
        /// </summary>
        private void onClickAcceleroCopy(object sender, MouseEventArgs e)
        {
            cmsAccelero.Close();
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, tChartAccelero.Width, tChartAccelero.Height);
            Bitmap btm = new Bitmap(rect.Width, rect.Height);
            scAccelero.DrawToBitmap(btm, rect);
            Clipboard.SetImage(btm);
            MessageBox.Show("Copié dans le presse-papier.");
        }

        /// <summary>
        /// Maps the dialog's 1-based FilterIndex to an image format, with Bmp when no case matches.
        /// It then renders the chart area as the copy item does and writes the file. Write errors
        /// go to the status strip.
        /// </summary>
        private void onClickAcceleroSave(object sender, MouseEventArgs e)
        {
            cmsAccelero.Close();
            ImageFormat format = ImageFormat.Bmp;
            sfdChartImage.Filter = "Images (*.bmp)|*.bmp|Images(*.jpg)|*.jpg|Images (*.gif)|*.gif|Images (*.png)|*.png|Images (*.tiff)|*.tiff";
            if (sfdChartImage.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (sfdChartImage.FileName != "")
                    {
                        switch (sfdChartImage.FilterIndex)
                        {
                            case 1:
                                format = ImageFormat.Bmp;
                                break;
                            case 2:
                                format = ImageFormat.Jpeg;
                                break;
                            case 3:
                                format = ImageFormat.Gif;
                                break;
                            case 4:
                                format = ImageFormat.Png;
                                break;
                            case 5:
                                format = ImageFormat.Tiff;
                                break;
                        }
                    }
                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, tChartAccelero.Width, tChartAccelero.Height);
                    Bitmap btm = new Bitmap(rect.Width, rect.Height);
                    scAccelero.DrawToBitmap(btm, rect);
                    btm.Save(sfdChartImage.FileName, format);
                    MessageBox.Show("Image sauvée dans " + sfdChartImage.FileName);
                }
                catch (Exception ex)
                {
                    UpdateState("Un problème est survenu lors de la sauvegarde: " + ex.Message);
                }
            }
            else
            {
                UpdateState("Sauvegarde annulée");
            }
        }

        /// <summary>
        /// Takes the snapshot into _bmpPrint before any dialog opens, so the printed image is the
        /// chart as it was when the menu was used. Page setup, in landscape, comes first, and its
        /// printer settings are passed to the print dialog. pd.Print then raises PrintPage, handled
        /// by PrintPageDoc.
        /// </summary>
        private void onClickAcceleroPrint(object sender, MouseEventArgs e)
        {
            cmsAccelero.Close();
            _rectPrint = new System.Drawing.Rectangle(0, 0, tChartAccelero.Width, tChartAccelero.Height);
            _bmpPrint = new Bitmap(_rectPrint.Width, _rectPrint.Height);
            scAccelero.DrawToBitmap(_bmpPrint, _rectPrint);
            PrintDocument pd = new PrintDocument();
            pd.PrintPage += PrintPageDoc;

            psdGraphs.Document = pd;
            psdGraphs.PageSettings.Landscape = true;

            pdGraphs.Document = pd;

            if (psdGraphs.ShowDialog() == DialogResult.OK)
            {
                pdGraphs.PrinterSettings = psdGraphs.PrinterSettings;
                ppdGraphs.SetBounds(0, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                if (pdGraphs.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        pd.Print();
                    }
                    catch (Exception ex)
                    {
                        UpdateState("Un problème est survenu lors de l'impression: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of onClickAcceleroZoomSync with the two charts swapped.
        /// </summary>
        private void onClickGyroZoomSync(object sender, MouseEventArgs e)
        {
            // uninscribe zoom event of chartGyro
            tChartGyro.Zoomed -= new EventHandler(tChartGyro_zoomed);
            if (tChartAccelero.Zoom.Zoomed)
            {
                tChartGyro.AutoRepaint = false;
                // calc xmin & xmax of Accelero zoom
                int xMin = tChartGyro.Axes.Bottom.CalcXPosValue(tChartAccelero.Axes.Bottom.Minimum);
                int xMax = tChartGyro.Axes.Bottom.CalcXPosValue(tChartAccelero.Axes.Bottom.Maximum);

                // calc yMax & yMin of specified xMin / xMax
                int yMin;
                int yMax;
                double yMinValue;
                double yMaxValue;

                GetGyroYMinMaxZoom(tChartAccelero.Axes.Bottom.Minimum, tChartAccelero.Axes.Bottom.Maximum, out yMinValue, out yMaxValue);
                yMin = tChartGyro.Axes.Left.CalcYPosValue(yMinValue);
                yMax = tChartGyro.Axes.Left.CalcYPosValue(yMaxValue);

                // do zoom
                int height = yMax - yMin;
                int width = xMax - xMin;
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(xMin, yMin, width, height);
                tChartGyro.Zoom.ZoomRect(rect);
                tChartGyro.AutoRepaint = true;
                tChartGyro.Refresh();

            }
            else
            {
                // undone zoom
                tChartGyro.Zoom.Undo();
            }

            // Inscribe zoom event of tChartGyro
            tChartGyro.Zoomed += new EventHandler(tChartGyro_zoomed);

            RedrawGyroCursors();
        }

        private void onClickGyroUnZoom(object sender, MouseEventArgs e)
        {
            tChartGyro.Zoom.Undo();
            RedrawGyroCursors();
        }

        /// <summary>
        /// Angular-rate counterpart of onClickAcceleroCopy.
        /// </summary>
        private void onClickGyroCopy(object sender, MouseEventArgs e)
        {
            cmsGyro.Close();
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, tChartGyro.Width, tChartGyro.Height);
            Bitmap btm = new Bitmap(rect.Width, rect.Height);
            scGyro.DrawToBitmap(btm, rect);

            Clipboard.SetImage(btm);
            MessageBox.Show("Copié dans le presse-papier.");
        }

        /// <summary>
        /// Angular-rate counterpart of onClickAcceleroSave.
        /// </summary>
        private void onClickGyroSave(object sender, MouseEventArgs e)
        {
            cmsGyro.Close();
            ImageFormat format = ImageFormat.Bmp;
            sfdChartImage.Filter = "Images (*.bmp)|*.bmp|Images(*.jpg)|*.jpg|Images (*.gif)|*.gif|Images (*.png)|*.png|Images (*.tiff)|*.tiff";
            if (sfdChartImage.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (sfdChartImage.FileName != "")
                    {
                        switch (sfdChartImage.FilterIndex)
                        {
                            case 1:
                                format = ImageFormat.Bmp;
                                break;
                            case 2:
                                format = ImageFormat.Jpeg;
                                break;
                            case 3:
                                format = ImageFormat.Gif;
                                break;
                            case 4:
                                format = ImageFormat.Png;
                                break;
                            case 5:
                                format = ImageFormat.Tiff;
                                break;
                        }
                    }
                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, tChartGyro.Width, tChartGyro.Height);
                    Bitmap btm = new Bitmap(rect.Width, rect.Height);
                    scGyro.DrawToBitmap(btm, rect);
                    btm.Save(sfdChartImage.FileName, format);
                    MessageBox.Show("Image sauvée dans " + sfdChartImage.FileName);
                }
                catch (Exception ex)
                {
                    UpdateState("Un problème est survenu lors de la sauvegarde: " + ex.Message);
                }
            }
            else
            {
                UpdateState("Sauvegarde annulée");
            }
        }

        /// <summary>
        /// Angular-rate counterpart of onClickAcceleroPrint, sharing the same snapshot fields and
        /// PrintPageDoc.
        /// </summary>
        private void onClickGyroPrint(object sender, MouseEventArgs e)
        {
            cmsGyro.Close();
            _rectPrint = new System.Drawing.Rectangle(0, 0, tChartGyro.Width, tChartGyro.Height);
            _bmpPrint = new Bitmap(_rectPrint.Width, _rectPrint.Height);
            scGyro.DrawToBitmap(_bmpPrint, _rectPrint);
            PrintDocument pd = new PrintDocument();
            pd.PrintPage += PrintPageDoc;

            psdGraphs.Document = pd;
            psdGraphs.PageSettings.Landscape = true;

            pdGraphs.Document = pd;

            if (psdGraphs.ShowDialog() == DialogResult.OK)
            {
                pdGraphs.PrinterSettings = psdGraphs.PrinterSettings;
                ppdGraphs.SetBounds(0, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
                if (pdGraphs.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        pd.Print();
                    }
                    catch (Exception ex)
                    {
                        UpdateState("Un problème est survenu lors de l'impression: " + ex.Message);
                    }
                }
            }
        }
        #endregion

        #region non-event methods

        /// <summary>
        /// Disables every action control, then, if an adaptor is present, subscribes the discovery
        /// delegates and starts a search. Results arrive through onDataReceived and
        /// onEndOfDeviceDiscovery, which re-enable the list, the connect button and refresh.
        /// Without an adaptor, the controls, refresh included, stay disabled.
        /// </summary>
        private void DeviceScan()
        {
            Cursor.Current = Cursors.WaitCursor;
            tsStatusLabel.Text = "Recherche en cours";
            btRefresh.Enabled = false;
            btConnectionControl.Enabled = false;
            btAdjust.Enabled = false;
            cbExport.Enabled = false;
            btStartStop.Enabled = false;
            cbDevices.Enabled = false;
            tChartGyro.Enabled = false;
            tChartAccelero.Enabled = false;


            if (_device.IsAdaptorConnected())
            {
                _device._btAdaptor.DataReceivedEventHandler += dataReceivedEventHandler;
                _device._btAdaptor.EndOfDiscoveryEventHandler += endOfDiscoveryEventHandler;
                _device.DeviceSearch();
                // The list is cleared after DeviceSearch starts. Callbacks raised off the UI
                // thread are queued with BeginInvoke and run only after this method returns, so
                // this Clear does not wipe their entries.
                cbDevices.Items.Clear();
            }
            else
            {
                tsStatusLabel.Text = "L'adapteur bluetooth n'a pas été trouvé. Veuillez le (re)brancher et relancer le logiciel.";
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Passes the combo indexes straight through, so the item order of the range combos must
        /// match what the device expects for each index.
        /// </summary>
        private bool SetMeasureRangesConfiguration()
        {
            return _device.SetMeasureRangesConfiguration(cbRangeAccelero.SelectedIndex, cbRangeGyro.SelectedIndex);
        }

        /// <summary>
        /// Callable from any thread: Invoke runs the update on the form's thread, and
        /// ssState.Refresh repaints the strip at once. A message set just before a blocking call,
        /// as in btConnectionControl_Click, is therefore on screen during that call.
        /// </summary>
        private void UpdateState(string message)
        {
            Func<int> updateState = () =>
            {
                tsStatusLabel.Text = message;
                ssState.Refresh();
                return 0;
            };
            this.Invoke(updateState);
        }

        /// <summary>
        /// Keeps each cursor's time and rebuilds its ends at the current left-axis bounds, so the
        /// lines stay full height after a zoom or unzoom. Both points share one X, so the min and
        /// max X are equal.
        /// </summary>
        private void RedrawAcceleroCursors()
        {
            tChartAccelero.AutoRepaint = false;
            double xMin = _flCursorAL.MinXValue();
            double xMax = _flCursorAL.MaxXValue();
            _flCursorAL.Clear();
            _flCursorAL.Add(xMin, tChartAccelero.Axes.Left.Minimum);
            _flCursorAL.Add(xMax, tChartAccelero.Axes.Left.Maximum);

            xMin = _flCursorAR.MinXValue();
            xMax = _flCursorAR.MaxXValue();
            _flCursorAR.Clear();
            _flCursorAR.Add(xMin, tChartAccelero.Axes.Left.Minimum);
            _flCursorAR.Add(xMax, tChartAccelero.Axes.Left.Maximum);
            tChartAccelero.AutoRepaint = true;
            tChartAccelero.Refresh();
        }

        private void RedrawGyroCursors()
        {

            tChartGyro.AutoRepaint = false;
            double xMin = _flCursorGL.MinXValue();
            double xMax = _flCursorGL.MaxXValue();
            _flCursorGL.Clear();
            _flCursorGL.Add(xMin, tChartGyro.Axes.Left.Minimum);
            _flCursorGL.Add(xMax, tChartGyro.Axes.Left.Maximum);

            xMin = _flCursorGR.MinXValue();
            xMax = _flCursorGR.MaxXValue();
            _flCursorGR.Clear();
            _flCursorGR.Add(xMin, tChartGyro.Axes.Left.Minimum);
            _flCursorGR.Add(xMax, tChartGyro.Axes.Left.Maximum);

            tChartGyro.AutoRepaint = true;
            tChartGyro.Refresh();

        }

        /// <summary>
        /// Scans _acquisition for measures strictly after xmin and strictly before xmax seconds,
        /// the same walk as the selection export. It returns their largest and smallest
        /// acceleration over all three axes with a 10% margin. For example, window values from -0.6
        /// to 1.8 give ymin -0.66 and ymax 1.98. The running maximum starts at 0, so ymax is never
        /// below 0.
        /// </summary>
        private void GetAcceleroYMinMaxZoom(double xmin, double xmax, out double ymin, out double ymax)
        {
            int ipoint = 0;
            ymin = 0;
            ymax = 0;
            double yMaxValue = 0;
            double yMinValue = 128;
            DateTime startTime = _acquisition.GetStartingTime();
            TimeSpan delay = _acquisition.Measures[ipoint].TimeStamp - startTime;
            while (xmin >= delay.TotalSeconds)
            {
                ipoint += 1;
                delay = _acquisition.Measures[ipoint].TimeStamp - startTime;
            }

            while (xmax > delay.TotalSeconds)
            {
                yMaxValue = Math.Max(Math.Max(Math.Max(_acquisition.Measures[ipoint].accX, _acquisition.Measures[ipoint].accY), _acquisition.Measures[ipoint].accZ), yMaxValue);
                yMinValue = Math.Min(Math.Min(Math.Min(_acquisition.Measures[ipoint].accX, _acquisition.Measures[ipoint].accY), _acquisition.Measures[ipoint].accZ), yMinValue);
                if (ipoint >= _acquisition.Measures.Count - 1)
                    break;
                ipoint += 1;
                delay = _acquisition.Measures[ipoint].TimeStamp - startTime;

            }
            ymax = yMaxValue + (Math.Abs(yMaxValue) * 0.1);
            ymin = yMinValue - (Math.Abs(yMinValue) * 0.1);
        }

        /// <summary>
        /// Angular-rate version of GetAcceleroYMinMaxZoom, used by onClickGyroZoomSync.
        /// </summary>
        private void GetGyroYMinMaxZoom(double xmin, double xmax, out double ymin, out double ymax)
        {
            int ipoint = 0;
            ymin = 0;
            ymax = 0;
            double yMaxValue = 0;
            double yMinValue = 128;
            DateTime startTime = _acquisition.GetStartingTime();
            TimeSpan delay = _acquisition.Measures[ipoint].TimeStamp - startTime;
            while (xmin >= delay.TotalSeconds)
            {
                ipoint += 1;
                delay = _acquisition.Measures[ipoint].TimeStamp - startTime;
            }

            while (xmax > delay.TotalSeconds)
            {
                yMaxValue = Math.Max(Math.Max(Math.Max(_acquisition.Measures[ipoint].angularRateX, _acquisition.Measures[ipoint].angularRateY), _acquisition.Measures[ipoint].angularRateZ), yMaxValue);
                yMinValue = Math.Min(Math.Min(Math.Min(_acquisition.Measures[ipoint].angularRateX, _acquisition.Measures[ipoint].angularRateY), _acquisition.Measures[ipoint].angularRateZ), yMinValue);
                if (ipoint >= _acquisition.Measures.Count - 1)
                    break;
                ipoint += 1;
                delay = _acquisition.Measures[ipoint].TimeStamp - startTime;

            }
            ymax = yMaxValue + (Math.Abs(yMaxValue) * 0.1);
            ymin = yMinValue - (Math.Abs(yMinValue) * 0.1);
        }

        #endregion


        /// <summary>
        /// Replots the device's stored run once the device reports that the acquisition is
        /// finished.
        /// </summary>
        private void onAcquisitionCompleted(object sender, EventArgs e)
        {
            DisplayAcquisition();
        }

        /// <summary>
        /// Only cancels the run token, which ends the RefreshDisplay loop. The lost-connection
        /// message and button changes come from DisplayAcquisition, which checks IsConnexionLost.
        /// </summary>
        private void onConnexionLost(object sender, EventArgs e)
        {
            _source.Cancel();
        }
        /// <summary>
        /// UpdateState marshals the message, so this handler may run on any thread.
        /// </summary>
        private void onAdapterLost(object sender, EventArgs e)
        {
            UpdateState("L'adaptateur Bluetooth n'est plus connecté, veuillez le rebrancher et redémarrer le logiciel");
        }

        private delegate void DataReceivedCallBack(object sender, DataReceivedEventArgs e);
        /// <summary>
        /// Raised for each discovered device. Off the UI thread, it re-posts itself with
        /// BeginInvoke, which does not wait, and returns. On the UI thread, it adds each name
        /// containing "DN" once, selects the first entry and enables connecting and the charts.
        /// </summary>
        private void onDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DataReceivedCallBack(onDataReceived),
                    new object[] { sender, e });
                return;
            }
            if (e.device.Name.Contains("DN"))
            {
                if (!cbDevices.Items.Contains(e.device.Name))
                {
                    cbDevices.Items.Add(e.device.Name);
                }
                if (cbDevices.Items.Count > 0)
                {
                    cbDevices.Enabled = true;
                    cbDevices.SelectedIndex = 0;
                    btConnectionControl.Enabled = true;
                    cbDevices.Enabled = true;
                    tChartGyro.Enabled = true;
                    tChartAccelero.Enabled = true;
                }
            }
        }

        private delegate void EndOfDeviceDiscoveryCallBack(object sender, EndOfDiscoveryEventArgs e);
        /// <summary>
        /// Final discovery result. It rebuilds the list from scratch with the same "DN" name filter
        /// and reports whether anything was found. It then unsubscribes both discovery delegates,
        /// so later adaptor events leave the list alone until the next DeviceScan.
        /// </summary>
        private void onEndOfDeviceDiscovery(object sender, EndOfDiscoveryEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EndOfDeviceDiscoveryCallBack(onEndOfDeviceDiscovery),
                    new object[] { sender, e });
                return;
            }
            cbDevices.Items.Clear();
            foreach (Device device in e.deviceList)
            {
                if (device.Name.Contains("DN"))
                {
                    if (!cbDevices.Items.Contains(device.Name))
                    {
                        cbDevices.Items.Add(device.Name);
                    }
                    if (cbDevices.Items.Count > 0)
                    {
                        cbDevices.Enabled = true;
                        cbDevices.SelectedIndex = 0;
                        btConnectionControl.Enabled = true;
                        cbDevices.Enabled = true;
                        tChartGyro.Enabled = true;
                        tChartAccelero.Enabled = true;
                    }
                }
            }
            if (cbDevices.Items.Count >= 1)
            {
                tsStatusLabel.Text = "Recherche terminée";
            }
            else
            {
                tsStatusLabel.Text = "Pas de module bluetooth détecté.";
            }
            _device._btAdaptor.DataReceivedEventHandler -= dataReceivedEventHandler;
            _device._btAdaptor.EndOfDiscoveryEventHandler -= endOfDiscoveryEventHandler;
            btRefresh.Enabled = true;

        }

        /// <summary>
        /// Scales the snapshot to fit the page margins without distortion, letting whichever side
        /// is relatively larger fill the margin box. A 895×300 bitmap (ratio 2.98) in a 1000×700
        /// margin box (ratio 1.43) keeps width 1000 and gets height 300/895×1000 = 335.
        /// </summary>
        private void PrintPageDoc(object sender, PrintPageEventArgs e)
        {
            System.Drawing.Rectangle rectImage = e.MarginBounds;
            if ((double)_bmpPrint.Width / (double)_bmpPrint.Height > (double)rectImage.Width / (double)rectImage.Height)
            {
                rectImage.Height = (int)((double)_bmpPrint.Height / (double)_bmpPrint.Width * rectImage.Width);
            }
            else
            {
                rectImage.Width = (int)((double)_bmpPrint.Width / (double)_bmpPrint.Height * rectImage.Height);
            }
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.DrawImage(_bmpPrint, rectImage);
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components, such as the context menus. _device is disposed in
            // displayForm_Closing, not here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {


            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Display));
            this.flUserControls = new FlowLayoutPanel();
            this.btRefresh = new System.Windows.Forms.Button();
            this.cbDevices = new System.Windows.Forms.ComboBox();
            this.btConnectionControl = new System.Windows.Forms.Button();
            this.btStartStop = new System.Windows.Forms.Button();
            this.cbExport = new System.Windows.Forms.ComboBox();
            this.btAdjust = new System.Windows.Forms.Button();
            this.lbRangeA = new System.Windows.Forms.Label();
            this.cbRangeAccelero = new System.Windows.Forms.ComboBox();
            this.lbRangeG = new System.Windows.Forms.Label();
            this.cbRangeGyro = new System.Windows.Forms.ComboBox();
            this.tChartGyro = new Steema.TeeChart.TChart();
            this.sGraphs = new System.Windows.Forms.SplitContainer();
            this.scAccelero = new System.Windows.Forms.SplitContainer();
            this.tChartAccelero = new Steema.TeeChart.TChart();
            this.gbAccelero = new System.Windows.Forms.GroupBox();
            this.pbAccelero = new System.Windows.Forms.PictureBox();
            this.lbAtR = new System.Windows.Forms.Label();
            this.lbAtL = new System.Windows.Forms.Label();
            this.lbAzR = new System.Windows.Forms.Label();
            this.lbAzL = new System.Windows.Forms.Label();
            this.lbAxR = new System.Windows.Forms.Label();
            this.lbAyR = new System.Windows.Forms.Label();
            this.lbAxL = new System.Windows.Forms.Label();
            this.lbAyL = new System.Windows.Forms.Label();
            this.lbADeltat = new System.Windows.Forms.Label();
            this.lbCursorA = new System.Windows.Forms.Label();
            this.cbCursorAR = new System.Windows.Forms.CheckBox();
            this.cbCursorAL = new System.Windows.Forms.CheckBox();
            this.cbCursorA = new System.Windows.Forms.CheckBox();
            this.cbAz = new System.Windows.Forms.CheckBox();
            this.cbAy = new System.Windows.Forms.CheckBox();
            this.cbAx = new System.Windows.Forms.CheckBox();
            this.scGyro = new System.Windows.Forms.SplitContainer();
            this.gbGyro = new System.Windows.Forms.GroupBox();
            this.pbGyro = new System.Windows.Forms.PictureBox();
            this.lbGtR = new System.Windows.Forms.Label();
            this.lbGtL = new System.Windows.Forms.Label();
            this.cbGz = new System.Windows.Forms.CheckBox();
            this.lbGzR = new System.Windows.Forms.Label();
            this.cbCursorG = new System.Windows.Forms.CheckBox();
            this.lbGzL = new System.Windows.Forms.Label();
            this.cbGy = new System.Windows.Forms.CheckBox();
            this.lbGxR = new System.Windows.Forms.Label();
            this.cbGx = new System.Windows.Forms.CheckBox();
            this.lbGyR = new System.Windows.Forms.Label();
            this.lbGDeltat = new System.Windows.Forms.Label();
            this.lbGxL = new System.Windows.Forms.Label();
            this.cbCursorGL = new System.Windows.Forms.CheckBox();
            this.lbGyL = new System.Windows.Forms.Label();
            this.cbCursorGR = new System.Windows.Forms.CheckBox();
            this.lbCursorG = new System.Windows.Forms.Label();
            this.ssState = new System.Windows.Forms.StatusStrip();
            this.tsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.pUserControls = new System.Windows.Forms.Panel();
            this.pbLogoNOVA = new System.Windows.Forms.PictureBox();
            this.cmsAccelero = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsGyro = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sfdChartImage = new System.Windows.Forms.SaveFileDialog();
            this.pdGraphs = new System.Windows.Forms.PrintDialog();
            this.psdGraphs = new System.Windows.Forms.PageSetupDialog();
            this.ppdGraphs = new System.Windows.Forms.PrintPreviewDialog();
            this.flUserControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sGraphs)).BeginInit();
            this.sGraphs.Panel1.SuspendLayout();
            this.sGraphs.Panel2.SuspendLayout();
            this.sGraphs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scAccelero)).BeginInit();
            this.scAccelero.Panel1.SuspendLayout();
            this.scAccelero.Panel2.SuspendLayout();
            this.scAccelero.SuspendLayout();
            this.gbAccelero.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbAccelero)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scGyro)).BeginInit();
            this.scGyro.Panel1.SuspendLayout();
            this.scGyro.Panel2.SuspendLayout();
            this.scGyro.SuspendLayout();
            this.gbGyro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbGyro)).BeginInit();
            this.ssState.SuspendLayout();
            this.pUserControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogoNOVA)).BeginInit();
            this.SuspendLayout();
            // 
            // flUserControls
            // 
            this.flUserControls.AutoSize = true;
            this.flUserControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flUserControls.Controls.Add(this.btRefresh);
            this.flUserControls.Controls.Add(this.cbDevices);
            this.flUserControls.Controls.Add(this.btConnectionControl);
            this.flUserControls.Controls.Add(this.btStartStop);
            this.flUserControls.Controls.Add(this.cbExport);
            this.flUserControls.Controls.Add(this.btAdjust);
            this.flUserControls.Controls.Add(this.lbRangeA);
            this.flUserControls.Controls.Add(this.cbRangeAccelero);
            this.flUserControls.Controls.Add(this.lbRangeG);
            this.flUserControls.Controls.Add(this.cbRangeGyro);
            this.flUserControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.flUserControls.Location = new System.Drawing.Point(0, 0);
            this.flUserControls.Name = "flUserControls";
            this.flUserControls.Size = new System.Drawing.Size(995, 54);
            this.flUserControls.TabIndex = 6;
            // 
            // btRefresh
            // 
            this.btRefresh.AutoSize = true;
            this.btRefresh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btRefresh.Image")));
            this.btRefresh.Location = new System.Drawing.Point(3, 3);
            this.btRefresh.Name = "btRefresh";
            this.btRefresh.Size = new System.Drawing.Size(20, 21);
            this.btRefresh.TabIndex = 1;
            this.btRefresh.UseVisualStyleBackColor = true;
            this.btRefresh.Click += new System.EventHandler(this.bRefresh_Click);
            // 
            // cbDevices
            // 
            this.cbDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevices.FormattingEnabled = true;
            this.cbDevices.Location = new System.Drawing.Point(29, 3);
            this.cbDevices.Name = "cbDevices";
            this.cbDevices.Size = new System.Drawing.Size(100, 21);
            this.cbDevices.TabIndex = 2;
            // 
            // btConnectionControl
            // 
            this.btConnectionControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btConnectionControl.Location = new System.Drawing.Point(135, 3);
            this.btConnectionControl.Name = "btConnectionControl";
            this.btConnectionControl.Size = new System.Drawing.Size(90, 21);
            this.btConnectionControl.TabIndex = 3;
            this.btConnectionControl.Text = "Connecter";
            this.btConnectionControl.UseVisualStyleBackColor = true;
            this.btConnectionControl.Click += new System.EventHandler(this.btConnectionControl_Click);
            // 
            // btStartStop
            // 
            this.btStartStop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btStartStop.Location = new System.Drawing.Point(231, 3);
            this.btStartStop.Name = "btStartStop";
            this.btStartStop.Size = new System.Drawing.Size(119, 21);
            this.btStartStop.TabIndex = 4;
            this.btStartStop.Text = "Débuter Acquisition";
            this.btStartStop.UseVisualStyleBackColor = true;
            this.btStartStop.Click += new System.EventHandler(this.btStartStop_Click);
            // 
            // cbExport
            // 
            this.cbExport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExport.FormattingEnabled = true;
            this.cbExport.Location = new System.Drawing.Point(356, 3);
            this.cbExport.Name = "cbExport";
            this.cbExport.Size = new System.Drawing.Size(121, 21);
            this.cbExport.TabIndex = 51;
            this.cbExport.SelectedIndexChanged += new System.EventHandler(this.cbExport_SelectedIndexChanged);
            // 
            // btAdjust
            // 
            this.btAdjust.Location = new System.Drawing.Point(483, 3);
            this.btAdjust.Name = "btAdjust";
            this.btAdjust.Size = new System.Drawing.Size(90, 21);
            this.btAdjust.TabIndex = 6;
            this.btAdjust.Text = "Zoom d\'origine";
            this.btAdjust.UseVisualStyleBackColor = true;
            this.btAdjust.Click += new System.EventHandler(this.btAdjust_Click);
            // 
            // lbRangeA
            // 
            this.lbRangeA.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbRangeA.AutoSize = true;
            this.lbRangeA.Location = new System.Drawing.Point(579, 0);
            this.lbRangeA.Name = "lbRangeA";
            this.lbRangeA.Size = new System.Drawing.Size(139, 27);
            this.lbRangeA.TabIndex = 50;
            this.lbRangeA.Text = "Echelle accélération linéaire";
            this.lbRangeA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbRangeAccelero
            // 
            this.cbRangeAccelero.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRangeAccelero.FormattingEnabled = true;
            this.cbRangeAccelero.Location = new System.Drawing.Point(724, 3);
            this.cbRangeAccelero.Name = "cbRangeAccelero";
            this.cbRangeAccelero.Size = new System.Drawing.Size(60, 21);
            this.cbRangeAccelero.TabIndex = 7;
            this.cbRangeAccelero.SelectionChangeCommitted += new System.EventHandler(this.cbRange_SelectedIndexChanged);
            // 
            // lbRangeG
            // 
            this.lbRangeG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbRangeG.AutoSize = true;
            this.lbRangeG.Location = new System.Drawing.Point(790, 0);
            this.lbRangeG.Name = "lbRangeG";
            this.lbRangeG.Size = new System.Drawing.Size(124, 27);
            this.lbRangeG.TabIndex = 50;
            this.lbRangeG.Text = "Echelle vitesse angulaire";
            this.lbRangeG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbRangeGyro
            // 
            this.cbRangeGyro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRangeGyro.FormattingEnabled = true;
            this.cbRangeGyro.Location = new System.Drawing.Point(3, 30);
            this.cbRangeGyro.Name = "cbRangeGyro";
            this.cbRangeGyro.Size = new System.Drawing.Size(75, 21);
            this.cbRangeGyro.TabIndex = 8;
            this.cbRangeGyro.SelectedIndexChanged += new System.EventHandler(this.cbRange_SelectedIndexChanged);
            // 
            // tChartGyro
            // 
            this.tChartGyro.Aspect.ElevationFloat = 345;
            this.tChartGyro.Aspect.RotationFloat = 345;
            this.tChartGyro.Axes.Bottom.Automatic = true;
            this.tChartGyro.Axes.Bottom.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartGyro.Axes.Bottom.Grid.ZPosition = 0;
            this.tChartGyro.Axes.Bottom.Labels.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Bottom.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Bottom.Labels.Shadow.Visible = false;
            this.tChartGyro.Axes.Bottom.Title.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Bottom.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Bottom.Title.Shadow.Visible = false;
            this.tChartGyro.Axes.Depth.Automatic = true;
            this.tChartGyro.Axes.Depth.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartGyro.Axes.Depth.Grid.ZPosition = 0;
            this.tChartGyro.Axes.Depth.Labels.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Depth.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Depth.Labels.Shadow.Visible = false;
            this.tChartGyro.Axes.Depth.Title.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Depth.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Depth.Title.Shadow.Visible = false;
            this.tChartGyro.Axes.DepthTop.Automatic = true;
            this.tChartGyro.Axes.DepthTop.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartGyro.Axes.DepthTop.Grid.ZPosition = 0;
            this.tChartGyro.Axes.DepthTop.Labels.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.DepthTop.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.DepthTop.Labels.Shadow.Visible = false;
            this.tChartGyro.Axes.DepthTop.Title.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.DepthTop.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.DepthTop.Title.Shadow.Visible = false;
            this.tChartGyro.Axes.Left.Automatic = true;
            this.tChartGyro.Axes.Left.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartGyro.Axes.Left.Grid.ZPosition = 0;
            this.tChartGyro.Axes.Left.Labels.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Left.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Left.Labels.Shadow.Visible = false;
            this.tChartGyro.Axes.Left.Title.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Left.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Left.Title.Shadow.Visible = false;
            this.tChartGyro.Axes.Right.Automatic = true;
            this.tChartGyro.Axes.Right.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartGyro.Axes.Right.Grid.ZPosition = 0;
            this.tChartGyro.Axes.Right.Labels.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Right.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Right.Labels.Shadow.Visible = false;
            this.tChartGyro.Axes.Right.Title.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Right.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Right.Title.Shadow.Visible = false;
            this.tChartGyro.Axes.Top.Automatic = true;
            this.tChartGyro.Axes.Top.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartGyro.Axes.Top.Grid.ZPosition = 0;
            this.tChartGyro.Axes.Top.Labels.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Top.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Top.Labels.Shadow.Visible = false;
            this.tChartGyro.Axes.Top.Title.Font.Shadow.Visible = false;
            this.tChartGyro.Axes.Top.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Axes.Top.Title.Shadow.Visible = false;
            this.tChartGyro.Cursor = System.Windows.Forms.Cursors.Default;
            this.tChartGyro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tChartGyro.Footer.Font.Shadow.Visible = false;
            this.tChartGyro.Footer.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Footer.Shadow.Visible = false;
            this.tChartGyro.Header.Font.Bold = true;
            this.tChartGyro.Header.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tChartGyro.Header.Font.Shadow.Visible = false;
            this.tChartGyro.Header.Font.Size = 12;
            this.tChartGyro.Header.Font.SizeFloat = 12F;
            this.tChartGyro.Header.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Header.Lines = new string[] {
        "Vitesse Angulaire"};
            this.tChartGyro.Header.Shadow.Visible = false;
            this.tChartGyro.Legend.Font.Shadow.Visible = false;
            this.tChartGyro.Legend.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Legend.Title.Font.Bold = true;
            this.tChartGyro.Legend.Title.Font.Shadow.Visible = false;
            this.tChartGyro.Legend.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.Legend.Title.Pen.Visible = false;
            this.tChartGyro.Legend.Title.Shadow.Visible = false;
            this.tChartGyro.Location = new System.Drawing.Point(0, 0);
            this.tChartGyro.Name = "tChartGyro";
            this.tChartGyro.Panel.MarginBottom = 1D;
            this.tChartGyro.Panel.MarginLeft = 1D;
            this.tChartGyro.Panel.MarginRight = 1D;
            this.tChartGyro.Panel.MarginTop = 3D;
            this.tChartGyro.Panel.Shadow.Visible = false;
            this.tChartGyro.Panning.MouseButton = System.Windows.Forms.MouseButtons.Middle;
            this.tChartGyro.Size = new System.Drawing.Size(895, 342);
            this.tChartGyro.SubFooter.Font.Shadow.Visible = false;
            this.tChartGyro.SubFooter.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.SubFooter.Shadow.Visible = false;
            this.tChartGyro.SubHeader.Font.Shadow.Visible = false;
            this.tChartGyro.SubHeader.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartGyro.SubHeader.Shadow.Visible = false;
            this.tChartGyro.TabIndex = 50;
            this.tChartGyro.Walls.Back.AutoHide = false;
            this.tChartGyro.Walls.Back.Shadow.Visible = false;
            this.tChartGyro.Walls.Bottom.AutoHide = false;
            this.tChartGyro.Walls.Bottom.Shadow.Visible = false;
            this.tChartGyro.Walls.Left.AutoHide = false;
            this.tChartGyro.Walls.Left.Shadow.Visible = false;
            this.tChartGyro.Walls.Right.AutoHide = false;
            this.tChartGyro.Walls.Right.Shadow.Visible = false;
            this.tChartGyro.Zoomed += new System.EventHandler(this.tChartGyro_zoomed);
            this.tChartGyro.UndoneZoom += new System.EventHandler(this.tChart_UndoneZoom);
            this.tChartGyro.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tChartGyro_MouseClick);
            // 
            // sGraphs
            // 
            this.sGraphs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sGraphs.Location = new System.Drawing.Point(0, 25);
            this.sGraphs.Name = "sGraphs";
            this.sGraphs.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sGraphs.Panel1
            // 
            this.sGraphs.Panel1.Controls.Add(this.scAccelero);
            // 
            // sGraphs.Panel2
            // 
            this.sGraphs.Panel2.Controls.Add(this.scGyro);
            this.sGraphs.Size = new System.Drawing.Size(1061, 646);
            this.sGraphs.SplitterDistance = 300;
            this.sGraphs.TabIndex = 50;
            this.sGraphs.TabStop = false;
            // 
            // scAccelero
            // 
            this.scAccelero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scAccelero.Location = new System.Drawing.Point(0, 0);
            this.scAccelero.Name = "scAccelero";
            // 
            // scAccelero.Panel1
            // 
            this.scAccelero.Panel1.Controls.Add(this.tChartAccelero);
            // 
            // scAccelero.Panel2
            // 
            this.scAccelero.Panel2.Controls.Add(this.gbAccelero);
            this.scAccelero.Panel2MinSize = 30;
            this.scAccelero.Size = new System.Drawing.Size(1061, 300);
            this.scAccelero.SplitterDistance = 895;
            this.scAccelero.TabIndex = 50;
            this.scAccelero.TabStop = false;
            // 
            // tChartAccelero
            // 
            this.tChartAccelero.Aspect.ElevationFloat = 345;
            this.tChartAccelero.Aspect.RotationFloat = 345;
            this.tChartAccelero.Axes.Bottom.Automatic = true;
            this.tChartAccelero.Axes.Bottom.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartAccelero.Axes.Bottom.Grid.ZPosition = 0;
            this.tChartAccelero.Axes.Bottom.Labels.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Bottom.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Bottom.Labels.Shadow.Visible = false;
            this.tChartAccelero.Axes.Bottom.Title.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Bottom.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Bottom.Title.Shadow.Visible = false;
            this.tChartAccelero.Axes.Depth.Automatic = true;
            this.tChartAccelero.Axes.Depth.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartAccelero.Axes.Depth.Grid.ZPosition = 0;
            this.tChartAccelero.Axes.Depth.Labels.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Depth.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Depth.Labels.Shadow.Visible = false;
            this.tChartAccelero.Axes.Depth.Title.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Depth.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Depth.Title.Shadow.Visible = false;
            this.tChartAccelero.Axes.DepthTop.Automatic = true;
            this.tChartAccelero.Axes.DepthTop.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartAccelero.Axes.DepthTop.Grid.ZPosition = 0;
            this.tChartAccelero.Axes.DepthTop.Labels.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.DepthTop.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.DepthTop.Labels.Shadow.Visible = false;
            this.tChartAccelero.Axes.DepthTop.Title.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.DepthTop.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.DepthTop.Title.Shadow.Visible = false;
            this.tChartAccelero.Axes.Left.Automatic = true;
            this.tChartAccelero.Axes.Left.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartAccelero.Axes.Left.Grid.ZPosition = 0;
            this.tChartAccelero.Axes.Left.Labels.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Left.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Left.Labels.Shadow.Visible = false;
            this.tChartAccelero.Axes.Left.Title.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Left.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Left.Title.Lines = new string[] {
        ""};
            this.tChartAccelero.Axes.Left.Title.Shadow.Visible = false;
            this.tChartAccelero.Axes.Right.Automatic = true;
            this.tChartAccelero.Axes.Right.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartAccelero.Axes.Right.Grid.ZPosition = 0;
            this.tChartAccelero.Axes.Right.Labels.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Right.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Right.Labels.Shadow.Visible = false;
            this.tChartAccelero.Axes.Right.Title.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Right.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Right.Title.Shadow.Visible = false;
            this.tChartAccelero.Axes.Top.Automatic = true;
            this.tChartAccelero.Axes.Top.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChartAccelero.Axes.Top.Grid.ZPosition = 0;
            this.tChartAccelero.Axes.Top.Labels.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Top.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Top.Labels.Shadow.Visible = false;
            this.tChartAccelero.Axes.Top.Title.Font.Shadow.Visible = false;
            this.tChartAccelero.Axes.Top.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Axes.Top.Title.Shadow.Visible = false;
            this.tChartAccelero.Cursor = System.Windows.Forms.Cursors.Default;
            this.tChartAccelero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tChartAccelero.Footer.Font.Shadow.Visible = false;
            this.tChartAccelero.Footer.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Footer.Shadow.Visible = false;
            this.tChartAccelero.Header.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.tChartAccelero.Header.Font.Bold = true;
            this.tChartAccelero.Header.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.tChartAccelero.Header.Font.Shadow.Visible = false;
            this.tChartAccelero.Header.Font.Size = 12;
            this.tChartAccelero.Header.Font.SizeFloat = 12F;
            this.tChartAccelero.Header.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Header.Lines = new string[] {
        "Accélération Linéaire"};
            this.tChartAccelero.Header.Shadow.Visible = false;
            this.tChartAccelero.Legend.Font.Shadow.Visible = false;
            this.tChartAccelero.Legend.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Legend.Title.Font.Bold = true;
            this.tChartAccelero.Legend.Title.Font.Shadow.Visible = false;
            this.tChartAccelero.Legend.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.Legend.Title.Pen.Visible = false;
            this.tChartAccelero.Legend.Title.Shadow.Visible = false;
            this.tChartAccelero.Location = new System.Drawing.Point(0, 0);
            this.tChartAccelero.Name = "tChartAccelero";
            this.tChartAccelero.Panel.MarginBottom = 1D;
            this.tChartAccelero.Panel.MarginLeft = 1D;
            this.tChartAccelero.Panel.MarginRight = 1D;
            this.tChartAccelero.Panel.MarginTop = 3D;
            this.tChartAccelero.Panel.Shadow.Visible = false;
            this.tChartAccelero.Panning.MouseButton = System.Windows.Forms.MouseButtons.Middle;
            this.tChartAccelero.Size = new System.Drawing.Size(895, 300);
            this.tChartAccelero.SubFooter.Font.Shadow.Visible = false;
            this.tChartAccelero.SubFooter.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.SubFooter.Shadow.Visible = false;
            this.tChartAccelero.SubHeader.Font.Shadow.Visible = false;
            this.tChartAccelero.SubHeader.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.tChartAccelero.SubHeader.Shadow.Visible = false;
            this.tChartAccelero.TabIndex = 50;
            this.tChartAccelero.Walls.Back.AutoHide = false;
            this.tChartAccelero.Walls.Back.Shadow.Visible = false;
            this.tChartAccelero.Walls.Bottom.AutoHide = false;
            this.tChartAccelero.Walls.Bottom.Shadow.Visible = false;
            this.tChartAccelero.Walls.Left.AutoHide = false;
            this.tChartAccelero.Walls.Left.Shadow.Visible = false;
            this.tChartAccelero.Walls.Right.AutoHide = false;
            this.tChartAccelero.Walls.Right.Shadow.Visible = false;
            this.tChartAccelero.Zoomed += new System.EventHandler(this.tChartAccelero_zoomed);
            this.tChartAccelero.UndoneZoom += new System.EventHandler(this.tChart_UndoneZoom);
            this.tChartAccelero.Click += new System.EventHandler(this.tChartAccelero_Click);
            // 
            // gbAccelero
            // 
            this.gbAccelero.Controls.Add(this.pbAccelero);
            this.gbAccelero.Controls.Add(this.lbAtR);
            this.gbAccelero.Controls.Add(this.lbAtL);
            this.gbAccelero.Controls.Add(this.lbAzR);
            this.gbAccelero.Controls.Add(this.lbAzL);
            this.gbAccelero.Controls.Add(this.lbAxR);
            this.gbAccelero.Controls.Add(this.lbAyR);
            this.gbAccelero.Controls.Add(this.lbAxL);
            this.gbAccelero.Controls.Add(this.lbAyL);
            this.gbAccelero.Controls.Add(this.lbADeltat);
            this.gbAccelero.Controls.Add(this.lbCursorA);
            this.gbAccelero.Controls.Add(this.cbCursorAR);
            this.gbAccelero.Controls.Add(this.cbCursorAL);
            this.gbAccelero.Controls.Add(this.cbCursorA);
            this.gbAccelero.Controls.Add(this.cbAz);
            this.gbAccelero.Controls.Add(this.cbAy);
            this.gbAccelero.Controls.Add(this.cbAx);
            this.gbAccelero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbAccelero.Location = new System.Drawing.Point(0, 0);
            this.gbAccelero.Name = "gbAccelero";
            this.gbAccelero.Size = new System.Drawing.Size(162, 300);
            this.gbAccelero.TabIndex = 50;
            this.gbAccelero.TabStop = false;
            this.gbAccelero.Text = "Sélection des courbes";
            // 
            // pbAccelero
            // 
            this.pbAccelero.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pbAccelero.Image = global::DrariRix.Properties.Resources.drariRix_schema_axes_A___150x150;
            this.pbAccelero.Location = new System.Drawing.Point(3, 177);
            this.pbAccelero.Name = "pbAccelero";
            this.pbAccelero.Size = new System.Drawing.Size(156, 120);
            this.pbAccelero.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbAccelero.TabIndex = 6;
            this.pbAccelero.TabStop = false;
            // 
            // lbAtR
            // 
            this.lbAtR.AutoSize = true;
            this.lbAtR.Location = new System.Drawing.Point(88, 140);
            this.lbAtR.Name = "lbAtR";
            this.lbAtR.Size = new System.Drawing.Size(33, 13);
            this.lbAtR.TabIndex = 50;
            this.lbAtR.Text = "lbAtR";
            // 
            // lbAtL
            // 
            this.lbAtL.AutoSize = true;
            this.lbAtL.Location = new System.Drawing.Point(40, 140);
            this.lbAtL.Name = "lbAtL";
            this.lbAtL.Size = new System.Drawing.Size(31, 13);
            this.lbAtL.TabIndex = 50;
            this.lbAtL.Text = "lbAtL";
            // 
            // lbAzR
            // 
            this.lbAzR.AutoSize = true;
            this.lbAzR.Location = new System.Drawing.Point(88, 111);
            this.lbAzR.Name = "lbAzR";
            this.lbAzR.Size = new System.Drawing.Size(35, 13);
            this.lbAzR.TabIndex = 50;
            this.lbAzR.Text = "lbAzR";
            // 
            // lbAzL
            // 
            this.lbAzL.AutoSize = true;
            this.lbAzL.Location = new System.Drawing.Point(40, 111);
            this.lbAzL.Name = "lbAzL";
            this.lbAzL.Size = new System.Drawing.Size(33, 13);
            this.lbAzL.TabIndex = 50;
            this.lbAzL.Text = "lbAzL";
            // 
            // lbAxR
            // 
            this.lbAxR.AutoSize = true;
            this.lbAxR.Location = new System.Drawing.Point(88, 53);
            this.lbAxR.Name = "lbAxR";
            this.lbAxR.Size = new System.Drawing.Size(35, 13);
            this.lbAxR.TabIndex = 50;
            this.lbAxR.Text = "lbAxR";
            // 
            // lbAyR
            // 
            this.lbAyR.AutoSize = true;
            this.lbAyR.Location = new System.Drawing.Point(88, 82);
            this.lbAyR.Name = "lbAyR";
            this.lbAyR.Size = new System.Drawing.Size(35, 13);
            this.lbAyR.TabIndex = 50;
            this.lbAyR.Text = "lbAyR";
            // 
            // lbAxL
            // 
            this.lbAxL.AutoSize = true;
            this.lbAxL.Location = new System.Drawing.Point(40, 53);
            this.lbAxL.Name = "lbAxL";
            this.lbAxL.Size = new System.Drawing.Size(33, 13);
            this.lbAxL.TabIndex = 50;
            this.lbAxL.Text = "lbAxL";
            // 
            // lbAyL
            // 
            this.lbAyL.AutoSize = true;
            this.lbAyL.Location = new System.Drawing.Point(40, 82);
            this.lbAyL.Name = "lbAyL";
            this.lbAyL.Size = new System.Drawing.Size(33, 13);
            this.lbAyL.TabIndex = 50;
            this.lbAyL.Text = "lbAyL";
            // 
            // lbADeltat
            // 
            this.lbADeltat.AutoSize = true;
            this.lbADeltat.Location = new System.Drawing.Point(40, 169);
            this.lbADeltat.Name = "lbADeltat";
            this.lbADeltat.Size = new System.Drawing.Size(47, 13);
            this.lbADeltat.TabIndex = 50;
            this.lbADeltat.Text = "Delta t =";
            // 
            // lbCursorA
            // 
            this.lbCursorA.AutoSize = true;
            this.lbCursorA.Location = new System.Drawing.Point(6, 26);
            this.lbCursorA.Name = "lbCursorA";
            this.lbCursorA.Size = new System.Drawing.Size(31, 13);
            this.lbCursorA.TabIndex = 50;
            this.lbCursorA.Text = "Curs.";
            // 
            // cbCursorAR
            // 
            this.cbCursorAR.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbCursorAR.Location = new System.Drawing.Point(91, 21);
            this.cbCursorAR.Name = "cbCursorAR";
            this.cbCursorAR.Size = new System.Drawing.Size(52, 23);
            this.cbCursorAR.TabIndex = 12;
            this.cbCursorAR.Text = "Droit";
            this.cbCursorAR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbCursorAR.UseVisualStyleBackColor = true;
            this.cbCursorAR.CheckedChanged += new System.EventHandler(this.cbAtR_CheckedChanged);
            // 
            // cbCursorAL
            // 
            this.cbCursorAL.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbCursorAL.Location = new System.Drawing.Point(36, 21);
            this.cbCursorAL.Name = "cbCursorAL";
            this.cbCursorAL.Size = new System.Drawing.Size(56, 23);
            this.cbCursorAL.TabIndex = 12;
            this.cbCursorAL.Text = "Gauche";
            this.cbCursorAL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbCursorAL.UseVisualStyleBackColor = true;
            this.cbCursorAL.CheckedChanged += new System.EventHandler(this.cbAtL_CheckedChanged);
            // 
            // cbCursorA
            // 
            this.cbCursorA.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbCursorA.Location = new System.Drawing.Point(6, 135);
            this.cbCursorA.Name = "cbCursorA";
            this.cbCursorA.Size = new System.Drawing.Size(31, 23);
            this.cbCursorA.TabIndex = 4;
            this.cbCursorA.Text = "t";
            this.cbCursorA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbCursorA.UseVisualStyleBackColor = true;
            this.cbCursorA.CheckedChanged += new System.EventHandler(this.cbAt_CheckedChanged);
            // 
            // cbAz
            // 
            this.cbAz.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbAz.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(100)))));
            this.cbAz.Location = new System.Drawing.Point(6, 106);
            this.cbAz.Name = "cbAz";
            this.cbAz.Size = new System.Drawing.Size(31, 23);
            this.cbAz.TabIndex = 11;
            this.cbAz.Text = "az";
            this.cbAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbAz.UseVisualStyleBackColor = false;
            this.cbAz.CheckedChanged += new System.EventHandler(this.cbAz_CheckedChanged);
            // 
            // cbAy
            // 
            this.cbAy.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbAy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(255)))));
            this.cbAy.Location = new System.Drawing.Point(6, 77);
            this.cbAy.Name = "cbAy";
            this.cbAy.Size = new System.Drawing.Size(31, 23);
            this.cbAy.TabIndex = 10;
            this.cbAy.Text = "ay";
            this.cbAy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbAy.UseVisualStyleBackColor = false;
            this.cbAy.CheckedChanged += new System.EventHandler(this.cbAy_CheckedChanged);
            // 
            // cbAx
            // 
            this.cbAx.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbAx.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.cbAx.Location = new System.Drawing.Point(6, 48);
            this.cbAx.Name = "cbAx";
            this.cbAx.Size = new System.Drawing.Size(31, 23);
            this.cbAx.TabIndex = 9;
            this.cbAx.Text = "ax";
            this.cbAx.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbAx.UseVisualStyleBackColor = false;
            this.cbAx.CheckedChanged += new System.EventHandler(this.cbAx_CheckedChanged);
            // 
            // scGyro
            // 
            this.scGyro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGyro.Location = new System.Drawing.Point(0, 0);
            this.scGyro.Name = "scGyro";
            // 
            // scGyro.Panel1
            // 
            this.scGyro.Panel1.Controls.Add(this.tChartGyro);
            // 
            // scGyro.Panel2
            // 
            this.scGyro.Panel2.Controls.Add(this.gbGyro);
            this.scGyro.Size = new System.Drawing.Size(1061, 342);
            this.scGyro.SplitterDistance = 895;
            this.scGyro.TabIndex = 50;
            this.scGyro.TabStop = false;
            // 
            // gbGyro
            // 
            this.gbGyro.AutoSize = true;
            this.gbGyro.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbGyro.Controls.Add(this.pbGyro);
            this.gbGyro.Controls.Add(this.lbGtR);
            this.gbGyro.Controls.Add(this.lbGtL);
            this.gbGyro.Controls.Add(this.cbGz);
            this.gbGyro.Controls.Add(this.lbGzR);
            this.gbGyro.Controls.Add(this.cbCursorG);
            this.gbGyro.Controls.Add(this.lbGzL);
            this.gbGyro.Controls.Add(this.cbGy);
            this.gbGyro.Controls.Add(this.lbGxR);
            this.gbGyro.Controls.Add(this.cbGx);
            this.gbGyro.Controls.Add(this.lbGyR);
            this.gbGyro.Controls.Add(this.lbGDeltat);
            this.gbGyro.Controls.Add(this.lbGxL);
            this.gbGyro.Controls.Add(this.cbCursorGL);
            this.gbGyro.Controls.Add(this.lbGyL);
            this.gbGyro.Controls.Add(this.cbCursorGR);
            this.gbGyro.Controls.Add(this.lbCursorG);
            this.gbGyro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbGyro.Location = new System.Drawing.Point(0, 0);
            this.gbGyro.Name = "gbGyro";
            this.gbGyro.Size = new System.Drawing.Size(162, 342);
            this.gbGyro.TabIndex = 8;
            this.gbGyro.TabStop = false;
            this.gbGyro.Text = "Sélection des courbes";
            // 
            // pbGyro
            // 
            this.pbGyro.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pbGyro.Image = global::DrariRix.Properties.Resources.drariRix_schema_axes_G___150x150;
            this.pbGyro.Location = new System.Drawing.Point(3, 219);
            this.pbGyro.Name = "pbGyro";
            this.pbGyro.Size = new System.Drawing.Size(156, 120);
            this.pbGyro.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbGyro.TabIndex = 6;
            this.pbGyro.TabStop = false;
            // 
            // lbGtR
            // 
            this.lbGtR.AutoSize = true;
            this.lbGtR.Location = new System.Drawing.Point(88, 140);
            this.lbGtR.Name = "lbGtR";
            this.lbGtR.Size = new System.Drawing.Size(34, 13);
            this.lbGtR.TabIndex = 50;
            this.lbGtR.Text = "lbGtR";
            // 
            // lbGtL
            // 
            this.lbGtL.AutoSize = true;
            this.lbGtL.Location = new System.Drawing.Point(40, 140);
            this.lbGtL.Name = "lbGtL";
            this.lbGtL.Size = new System.Drawing.Size(32, 13);
            this.lbGtL.TabIndex = 50;
            this.lbGtL.Text = "lbGtL";
            // 
            // cbGz
            // 
            this.cbGz.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbGz.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(100)))));
            this.cbGz.Location = new System.Drawing.Point(6, 106);
            this.cbGz.Name = "cbGz";
            this.cbGz.Size = new System.Drawing.Size(31, 23);
            this.cbGz.TabIndex = 16;
            this.cbGz.Text = "wz";
            this.cbGz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbGz.UseVisualStyleBackColor = false;
            this.cbGz.CheckedChanged += new System.EventHandler(this.cbGz_CheckedChanged);
            // 
            // lbGzR
            // 
            this.lbGzR.AutoSize = true;
            this.lbGzR.Location = new System.Drawing.Point(88, 111);
            this.lbGzR.Name = "lbGzR";
            this.lbGzR.Size = new System.Drawing.Size(36, 13);
            this.lbGzR.TabIndex = 50;
            this.lbGzR.Text = "lbGzR";
            // 
            // cbCursorG
            // 
            this.cbCursorG.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbCursorG.Location = new System.Drawing.Point(6, 135);
            this.cbCursorG.Name = "cbCursorG";
            this.cbCursorG.Size = new System.Drawing.Size(31, 23);
            this.cbCursorG.TabIndex = 17;
            this.cbCursorG.Text = "t";
            this.cbCursorG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbCursorG.UseVisualStyleBackColor = true;
            this.cbCursorG.CheckedChanged += new System.EventHandler(this.cbGt_CheckedChanged);
            // 
            // lbGzL
            // 
            this.lbGzL.AutoSize = true;
            this.lbGzL.Location = new System.Drawing.Point(40, 111);
            this.lbGzL.Name = "lbGzL";
            this.lbGzL.Size = new System.Drawing.Size(34, 13);
            this.lbGzL.TabIndex = 50;
            this.lbGzL.Text = "lbGzL";
            // 
            // cbGy
            // 
            this.cbGy.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbGy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(255)))));
            this.cbGy.Location = new System.Drawing.Point(6, 77);
            this.cbGy.Name = "cbGy";
            this.cbGy.Size = new System.Drawing.Size(31, 23);
            this.cbGy.TabIndex = 15;
            this.cbGy.Text = "wy";
            this.cbGy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbGy.UseVisualStyleBackColor = false;
            this.cbGy.CheckedChanged += new System.EventHandler(this.cbGy_CheckedChanged);
            // 
            // lbGxR
            // 
            this.lbGxR.AutoSize = true;
            this.lbGxR.Location = new System.Drawing.Point(88, 53);
            this.lbGxR.Name = "lbGxR";
            this.lbGxR.Size = new System.Drawing.Size(36, 13);
            this.lbGxR.TabIndex = 50;
            this.lbGxR.Text = "lbGxR";
            // 
            // cbGx
            // 
            this.cbGx.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbGx.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.cbGx.Location = new System.Drawing.Point(6, 48);
            this.cbGx.Name = "cbGx";
            this.cbGx.Size = new System.Drawing.Size(31, 23);
            this.cbGx.TabIndex = 14;
            this.cbGx.Text = "wx";
            this.cbGx.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbGx.UseVisualStyleBackColor = false;
            this.cbGx.CheckedChanged += new System.EventHandler(this.cbGx_CheckedChanged);
            // 
            // lbGyR
            // 
            this.lbGyR.AutoSize = true;
            this.lbGyR.Location = new System.Drawing.Point(88, 82);
            this.lbGyR.Name = "lbGyR";
            this.lbGyR.Size = new System.Drawing.Size(36, 13);
            this.lbGyR.TabIndex = 50;
            this.lbGyR.Text = "lbGyR";
            // 
            // lbGDeltat
            // 
            this.lbGDeltat.AutoSize = true;
            this.lbGDeltat.Location = new System.Drawing.Point(40, 169);
            this.lbGDeltat.Name = "lbGDeltat";
            this.lbGDeltat.Size = new System.Drawing.Size(47, 13);
            this.lbGDeltat.TabIndex = 50;
            this.lbGDeltat.Text = "Delta t =";
            // 
            // lbGxL
            // 
            this.lbGxL.AutoSize = true;
            this.lbGxL.Location = new System.Drawing.Point(40, 53);
            this.lbGxL.Name = "lbGxL";
            this.lbGxL.Size = new System.Drawing.Size(34, 13);
            this.lbGxL.TabIndex = 50;
            this.lbGxL.Text = "lbGxL";
            // 
            // cbCursorGL
            // 
            this.cbCursorGL.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbCursorGL.Location = new System.Drawing.Point(36, 21);
            this.cbCursorGL.Name = "cbCursorGL";
            this.cbCursorGL.Size = new System.Drawing.Size(56, 23);
            this.cbCursorGL.TabIndex = 18;
            this.cbCursorGL.Text = "Gauche";
            this.cbCursorGL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbCursorGL.UseVisualStyleBackColor = true;
            this.cbCursorGL.CheckedChanged += new System.EventHandler(this.cbGtL_CheckedChanged);
            // 
            // lbGyL
            // 
            this.lbGyL.AutoSize = true;
            this.lbGyL.Location = new System.Drawing.Point(40, 82);
            this.lbGyL.Name = "lbGyL";
            this.lbGyL.Size = new System.Drawing.Size(34, 13);
            this.lbGyL.TabIndex = 50;
            this.lbGyL.Text = "lbGyL";
            // 
            // cbCursorGR
            // 
            this.cbCursorGR.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbCursorGR.Location = new System.Drawing.Point(91, 21);
            this.cbCursorGR.Name = "cbCursorGR";
            this.cbCursorGR.Size = new System.Drawing.Size(52, 23);
            this.cbCursorGR.TabIndex = 19;
            this.cbCursorGR.Text = "Droit";
            this.cbCursorGR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbCursorGR.UseVisualStyleBackColor = true;
            this.cbCursorGR.CheckedChanged += new System.EventHandler(this.cbGtR_CheckedChanged);
            // 
            // lbCursorG
            // 
            this.lbCursorG.AutoSize = true;
            this.lbCursorG.Location = new System.Drawing.Point(6, 26);
            this.lbCursorG.Name = "lbCursorG";
            this.lbCursorG.Size = new System.Drawing.Size(31, 13);
            this.lbCursorG.TabIndex = 50;
            this.lbCursorG.Text = "Curs.";
            // 
            // ssState
            // 
            this.ssState.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatusLabel});
            this.ssState.Location = new System.Drawing.Point(0, 671);
            this.ssState.Name = "ssState";
            this.ssState.Size = new System.Drawing.Size(1061, 22);
            this.ssState.SizingGrip = false;
            this.ssState.TabIndex = 8;
            this.ssState.Text = "statusStrip1";
            // 
            // tsStatusLabel
            // 
            this.tsStatusLabel.Name = "tsStatusLabel";
            this.tsStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // pUserControls
            // 
            this.pUserControls.Controls.Add(this.flUserControls);
            this.pUserControls.Controls.Add(this.pbLogoNOVA);
            this.pUserControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.pUserControls.Location = new System.Drawing.Point(0, 0);
            this.pUserControls.Name = "pUserControls";
            this.pUserControls.Size = new System.Drawing.Size(1061, 25);
            this.pUserControls.TabIndex = 7;
            // 
            // pbLogoNOVA
            // 
            this.pbLogoNOVA.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbLogoNOVA.Image = ((System.Drawing.Image)(resources.GetObject("pbLogoNOVA.Image")));
            this.pbLogoNOVA.Location = new System.Drawing.Point(995, 0);
            this.pbLogoNOVA.Name = "pbLogoNOVA";
            this.pbLogoNOVA.Size = new System.Drawing.Size(66, 25);
            this.pbLogoNOVA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLogoNOVA.TabIndex = 7;
            this.pbLogoNOVA.TabStop = false;
            // 
            // cmsAccelero
            // 
            this.cmsAccelero.Name = "cmsAccelero";
            this.cmsAccelero.Size = new System.Drawing.Size(61, 4);
            // 
            // cmsGyro
            // 
            this.cmsGyro.Name = "cmsGyro";
            this.cmsGyro.Size = new System.Drawing.Size(61, 4);
            // 
            // sfdChartImage
            // 
            this.sfdChartImage.Title = "Enregistrer l\'image sous...";
            // 
            // pdGraphs
            // 
            this.pdGraphs.UseEXDialog = true;
            // 
            // ppdGraphs
            // 
            this.ppdGraphs.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.ppdGraphs.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.ppdGraphs.ClientSize = new System.Drawing.Size(400, 300);
            this.ppdGraphs.Enabled = true;
            this.ppdGraphs.Icon = ((System.Drawing.Icon)(resources.GetObject("ppdGraphs.Icon")));
            this.ppdGraphs.Name = "ppdGraphs";
            this.ppdGraphs.Visible = false;
            // 
            // Display
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(1061, 693);
            this.Controls.Add(this.sGraphs);
            this.Controls.Add(this.ssState);
            this.Controls.Add(this.pUserControls);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Display";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "DrariRix";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.flUserControls.ResumeLayout(false);
            this.flUserControls.PerformLayout();
            this.sGraphs.Panel1.ResumeLayout(false);
            this.sGraphs.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sGraphs)).EndInit();
            this.sGraphs.ResumeLayout(false);
            this.scAccelero.Panel1.ResumeLayout(false);
            this.scAccelero.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scAccelero)).EndInit();
            this.scAccelero.ResumeLayout(false);
            this.gbAccelero.ResumeLayout(false);
            this.gbAccelero.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbAccelero)).EndInit();
            this.scGyro.Panel1.ResumeLayout(false);
            this.scGyro.Panel2.ResumeLayout(false);
            this.scGyro.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scGyro)).EndInit();
            this.scGyro.ResumeLayout(false);
            this.gbGyro.ResumeLayout(false);
            this.gbGyro.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbGyro)).EndInit();
            this.ssState.ResumeLayout(false);
            this.ssState.PerformLayout();
            this.pUserControls.ResumeLayout(false);
            this.pUserControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogoNOVA)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btRefresh;
        private System.Windows.Forms.FlowLayoutPanel flUserControls;
        private System.Windows.Forms.ComboBox cbDevices;
        private System.Windows.Forms.Button btStartStop;
        private volatile Steema.TeeChart.TChart tChartGyro;
        private System.Windows.Forms.SplitContainer sGraphs;
        private System.Windows.Forms.SplitContainer scGyro;
        private System.Windows.Forms.GroupBox gbGyro;
        private System.Windows.Forms.SplitContainer scAccelero;
        /// <summary>
        /// The acceleration chart routes clicks through Click and the angular-rate chart through
        /// MouseClick. Both handlers read the mouse position and button.
        /// </summary>
        private volatile Steema.TeeChart.TChart tChartAccelero;
        private System.Windows.Forms.GroupBox gbAccelero;
        private System.Windows.Forms.StatusStrip ssState;
        private System.Windows.Forms.Button btConnectionControl;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusLabel;
        private System.Windows.Forms.Button btAdjust;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.PictureBox pbLogoNOVA;
        private System.Windows.Forms.Panel pUserControls;
        private System.Windows.Forms.CheckBox cbAx;
        private System.Windows.Forms.CheckBox cbAz;
        private System.Windows.Forms.CheckBox cbAy;
        private System.Windows.Forms.CheckBox cbGz;
        private System.Windows.Forms.CheckBox cbGy;
        private System.Windows.Forms.CheckBox cbGx;
        private System.Windows.Forms.Label lbCursorA;
        private System.Windows.Forms.Label lbAzL;
        private System.Windows.Forms.Label lbAyL;
        private System.Windows.Forms.PictureBox pbAccelero;
        private System.Windows.Forms.PictureBox pbGyro;
        private System.Windows.Forms.Label lbAtL;
        private System.Windows.Forms.CheckBox cbCursorA;
        private System.Windows.Forms.CheckBox cbCursorG;
        private System.Windows.Forms.ContextMenuStrip cmsAccelero;
        private System.Windows.Forms.ContextMenuStrip cmsGyro;
        private System.Windows.Forms.SaveFileDialog sfdChartImage;
        private System.Windows.Forms.PrintDialog pdGraphs;
        private System.Windows.Forms.PageSetupDialog psdGraphs;
        private System.Windows.Forms.PrintPreviewDialog ppdGraphs;
        private System.Windows.Forms.CheckBox cbCursorAL;
        private System.Windows.Forms.CheckBox cbCursorAR;
        private System.Windows.Forms.Label lbAxL;
        private System.Windows.Forms.Label lbAtR;
        private System.Windows.Forms.Label lbAzR;
        private System.Windows.Forms.Label lbAxR;
        private System.Windows.Forms.Label lbAyR;
        private System.Windows.Forms.Label lbADeltat;
        private System.Windows.Forms.Label lbGtR;
        private System.Windows.Forms.Label lbGtL;
        private System.Windows.Forms.Label lbGzR;
        private System.Windows.Forms.Label lbGzL;
        private System.Windows.Forms.Label lbGxR;
        private System.Windows.Forms.Label lbGyR;
        private System.Windows.Forms.Label lbGDeltat;
        private System.Windows.Forms.Label lbGxL;
        private System.Windows.Forms.CheckBox cbCursorGL;
        private System.Windows.Forms.Label lbGyL;
        private System.Windows.Forms.CheckBox cbCursorGR;
        private System.Windows.Forms.Label lbCursorG;
        /// <summary>
        /// cbRangeAccelero reaches cbRange_SelectedIndexChanged through SelectionChangeCommitted
        /// and cbRangeGyro through SelectedIndexChanged, so only the gyro combo reacts to indexes
        /// set in code.
        /// </summary>
        private System.Windows.Forms.ComboBox cbRangeAccelero;
        private System.Windows.Forms.ComboBox cbRangeGyro;
        private System.Windows.Forms.Label lbRangeA;
        private System.Windows.Forms.Label lbRangeG;
        /// <summary>
        /// cbExport acts as a menu: its index is reset to -1 after each pick, so choosing the same
        /// entry again still triggers an export.
        /// </summary>
        private System.Windows.Forms.ComboBox cbExport;

        #endregion


    }
}
