/*
 * Loads R75 data from a cache file or from a WCF call signed with an X.509 certificate, shows it
 * as a tree on the left and a detail viewer on the right, and exports the selected elements.
 * Window_Loaded calls LoadData, which copies command-line arguments into the current user's data
 * and either passes cached text straight to OnKontrolOplysningerReady or resolves a certificate
 * and fetches on a BackgroundWorker whose completion calls that same method.
 * OnKontrolOplysningerReady runs on the dispatcher, parses the text into an R75Document, caches
 * fresh data and binds the tree. Failures go to a shared error screen, and a missing certificate
 * opens a chooser whose buttons call LoadData again. Three DispatcherTimers delay work: one
 * redraws the right panel after a tree selection, one marks a shown sekvens item as read, and one
 * steps the saving progress bar before the window closes after export.
 */
using Dk.Zentevia.Tax.Common;
using Dk.Zentevia.Tax.Common.Io;
using Dk.Zentevia.Tax.Common.Registry;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.Eksport;
using Dk.Zentevia.Tax.R75.Model.UserSettings;
using Dk.Zentevia.Tax.R75.R75Viewer.DataViewer;
using Dk.Zentevia.Tax.R75.R75Viewer.Indeks.ViewModels;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    internal partial class MainWindow
    {
        /// <summary>
        /// The three viewers are created once and reused. All three sit in RightDataPanel, and each
        /// Show method makes exactly one of them visible.
        /// </summary>
        private readonly ReducedSekvensViewer _reducedSekvensViewer = new ReducedSekvensViewer();
        private readonly SekvensViewer _sekvensViewer = new SekvensViewer();
        private readonly StamdataViewer _stamdataViewer = new StamdataViewer();
        private readonly IRegistry _registry;
        private readonly IFileSystem _fileSystem;
        private readonly ICommandlineArgs _args;
        private readonly ILog _log;
        /// <summary>
        /// Static, so the language metadata override runs once per process even if more windows are
        /// built; overriding metadata for the same type a second time would throw.
        /// </summary>
        private static bool _langRegistered;
        private readonly AppService _appService;
        // To prevent showing MessageBox for each second Select / Deselect event in TreeView 
        // we do not update right panel view immediately but after some small time
        private readonly DispatcherTimer _importTimer;
        /// <summary>
        /// Shared with AppService: LoadData writes the mapping path and mapping types here, and
        /// OnKontrolOplysningerReady reads them back through BuildR75Mapping.
        /// </summary>
        private readonly InputProperties _inputProperties;
        /// <summary>
        /// One-shot 1000 ms timer, started only when an unread sekvens item is shown;
        /// ReadTimer_Tick stops it and marks the item only if it is still selected.
        /// </summary>
        private readonly DispatcherTimer _readTimer;
        /// <summary>
        /// One-shot 250 ms timer that is restarted on each selection change, so only the selection
        /// still current when it fires is drawn.
        /// </summary>
        private readonly DispatcherTimer _rightPanelTimer;
        /// <summary>
        /// Taken from the "cache" argument; read at load, and written after a successful fresh
        /// fetch.
        /// </summary>
        private string _cacheFilePath;
        /// <summary>
        /// Null means no certificate is chosen. It is set by the lookup in LoadData or by the
        /// chooser, and it gates the Retry, Use and Always Use buttons.
        /// </summary>
        private X509Certificate2 _certificate;
        /// <summary>
        /// Stays null until server or cached text has been parsed; the export handler reads the
        /// selected elements from it.
        /// </summary>
        private R75Document _doc;
        /// <summary>
        /// Extra ticks at a full progress bar before closing. The post-decrement compares the old
        /// value: old 2 and old 1 do not close, old 0 closes, so the window closes on the third
        /// tick at full, about 300 ms later.
        /// </summary>
        private int _extraWait = 2;
        /// <summary>
        /// The item the read timer will mark; it is cleared on every selection change so a stale
        /// tick marks nothing.
        /// </summary>
        private BaseIndholdViewModel _readViewModel;
        /// <summary>
        /// The item chosen by the latest selection change; RightPanelTimerTick draws only when the
        /// tree's selection is still this same object.
        /// </summary>
        private BaseIndholdViewModel _selectedViewModel;
        /// <summary>
        /// Found in Window_Loaded from the TreeView's template, and used to scroll items into view
        /// by hand.
        /// </summary>
        private ScrollViewer _treeViewScrollViewer;

        // Håndtering af brede tabeller
        private bool _useReducedView = true;
        public User User;

        /// <summary>
        /// All four dependencies are required and a null throws at once, before any WPF setup runs.
        /// </summary>
        public MainWindow(IRegistry registry, IFileSystem fileSystem, ICommandlineArgs args, ILog log)
        {
            _registry = registry ?? throw new ArgumentNullException(nameof(registry));
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            _args = args ?? throw new ArgumentNullException(nameof(args));
            _log = log ?? throw new ArgumentNullException(nameof(log));

            // Must run before InitializeComponent so that the elements created from XAML take the
            // current culture as their default language, which WPF bindings use for number and
            // date formatting.
            RegisterXmlLanguage();

            InitializeComponent();

            _appService = AppService.GetOrCreateDefault();
            _inputProperties = _appService.InputProperties;

            // Add some viewers
            RightDataPanel.Children.Add(_sekvensViewer);
            RightDataPanel.Children.Add(_stamdataViewer);
            RightDataPanel.Children.Add(_reducedSekvensViewer);

            // All viewers start hidden; the right-panel timer shows one once a tree item is
            // selected.
            _sekvensViewer.Visibility = Visibility.Collapsed;
            _stamdataViewer.Visibility = Visibility.Collapsed;
            _reducedSekvensViewer.Visibility = Visibility.Collapsed;

            _rightPanelTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
            _rightPanelTimer.Tick += RightPanelTimerTick;

            _importTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            _importTimer.Tick += ImportTimer_Tick;

            _readTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1000) };
            _readTimer.Tick += ReadTimer_Tick;

            // Restores the bounds that OnClosing saved on the last run.
            Top = Properties.Settings.Default.WindowLocation.Y;
            Left = Properties.Settings.Default.WindowLocation.X;
            Width = Properties.Settings.Default.WindowSize.Width;
            Height = Properties.Settings.Default.WindowSize.Height;

            // Limits WPF data-binding trace output to errors, leaving out warnings and
            // information.
            PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Error;

            // The file version of the executing assembly is logged and appended to the XAML title.
            var versionInfo = MyFileVersionInfo.VersionInfo;
            _log.Debug($"Initialize main window, R75, version [{versionInfo}]");

            // Append
            Title += $", version {versionInfo}";
        }

        /// <summary>
        /// Overrides the default Language of every FrameworkElement with the current culture's IETF
        /// tag, such as "da-DK", guarded by the static flag.
        /// </summary>
        private static void RegisterXmlLanguage()
        {
            if (_langRegistered)
            {
                return;
            }
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            _langRegistered = true;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // A minimized window stands off-screen, so its place before that is kept.
            var bounds = WindowState == WindowState.Minimized ? RestoreBounds : new Rect(Left, Top, Width, Height);
            // Casting to int truncates, so a Left of 100.7 is stored as 100.
            Properties.Settings.Default.WindowLocation = new System.Drawing.Point((int) bounds.Left, (int) bounds.Top);
            Properties.Settings.Default.WindowSize = new System.Drawing.Size((int) bounds.Width, (int) bounds.Height);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Shows the overlay grid with the loading progress and hides the error and certificate
        /// screens it shares with them.
        /// </summary>
        private void SetLoadDataView()
        {
            ErrorProgressAndChooseCertificateGrid.Visibility = Visibility.Visible;
            LoadingProgressScreen.Visibility = Visibility.Visible;
            ErrorScreenDockPanel.Visibility = Visibility.Collapsed;
            ChooseCertificateScreen.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs at load and again from the certificate buttons. It fills UserData and
        /// InputProperties from the arguments and loads settings, then takes one of three ways:
        /// cached text, a fetch with a found certificate, or the chooser screen. Any exception
        /// thrown here shows the error screen without certificate text, so the error buttons stay
        /// hidden.
        /// </summary>
        private void LoadData()
        {
            var userData = Users.CurrentUser.UserData;

            // Set before the try, so a failure here reaches Window_Loaded rather than the error
            // screen.
            var maxReceivedMessageSize = Properties.Settings.Default.MaxReceivedMessageSize;
            userData.SetMaxReceivedMessageSize(maxReceivedMessageSize);

            try
            {
                // The progress screen is shown first, so anything in the steps below that throws
                // replaces it with the error screen.
                SetLoadDataView();

                userData.SeNummer = _args["se_nummer"];
                userData.CprNummer = _args["cpr"];
                // "aar" must hold an integer; a non-numeric value throws a FormatException, which
                // ends on the error screen.
                userData.Year = Convert.ToInt32(_args["aar"]);

                var mapping = _args["map"];
                // GetFullPath resolves a relative mapping path against the current directory and
                // throws for a null or empty path.
                _inputProperties.MappingFilePath = Path.GetFullPath(mapping);

                _inputProperties.TaxMappingType = _args["SAPRType"];
                _inputProperties.VaerdiPapirMappingType = _args["VPType"];
                // Only the exact lower-case text "true" selects production; "True" does not.
                userData.UseProductionEnvironment = _args["production"] == "true";
                // Any non-empty lic value turns the licence on and is also kept as the licence
                // type.
                userData.AnvendLicens = _args["lic"] != "";
                userData.LicensType = _args["lic"];
                _cacheFilePath = _args["cache"];


                // Load settings
                UserStateManager.LoadSettings(_args["ucfg"]);
                CustomerStateManager.LoadSettingsFrom(_args["ccfg"]);

                // A cache file with non-blank text takes priority, so no certificate lookup or
                // server call happens.
                if (TryReadFromFile(_cacheFilePath, out var text))
                {
                    // Re-read from cached
                    _log.Debug("Loading Cached Version");

                    const bool isCachedData = true;
                    OnKontrolOplysningerReady(text, null, isCachedData);
                }
                else
                {
                    // A certificate already chosen, for example through the chooser before Use was
                    // clicked, skips the lookup.
                    if (_certificate == null)
                    {
                        // Find using the thumbprint chosen with "Brug altid", then the last used one
                        var adapter = _appService.Factory.CreateCertificateAdapter();
                        var thumbPrint = _registry.LastUsedCertificate;
                        // Select is lazy, so FirstOrDefault stops at the first thumbprint that
                        // finds a certificate. If DefaultCertificate finds one, the registry
                        // thumbprint is never looked up; if neither finds one, the result is null.
                        var certificate = new[] {Properties.Settings.Default.DefaultCertificate, thumbPrint}.Select(thumb => adapter.FindByThumbPrintOrNull(thumb)).FirstOrDefault(cert => cert != null);
                        if (certificate != null)
                        {
                            _certificate = certificate;
                        }
                        else
                        {
                            // Allow user to choose one
                            ShowSelectCertificateView();
                            return;
                        }
                    }

                    userData.UserCertificate = _certificate;

                    // Otherwise fetch
                    _log.Debug("Fetching From Server");
                    FetchR75Data(userData);
                }
            }
            catch(Exception ex)
            {
                // Messages of the whole inner-exception chain are joined by CRLF: an outer "A"
                // wrapping "B" shows as "A\r\nB".
                var innerException = ex;
                var errorMessage = ex.Message;
                while (innerException.InnerException != null)
                {
                    innerException = innerException.InnerException;
                    errorMessage += "\r\n" + innerException.Message;
                }
                ShowErrorScreen(errorMessage);
                _log.Error(ex);
            }
        }

        /// <summary>
        /// Builds the client on the UI thread, runs HentR75AsXml on a background thread, and passes
        /// the result or the error message to OnKontrolOplysningerReady with isCachedData false.
        /// </summary>
        private void FetchR75Data(UserData userData)
        {
            var certificate = userData.UserCertificate;

            var useProductionEnvironment = userData.UseProductionEnvironment;
            var maxReceivedMessageSize = userData.MaxReceivedMessageSize;
            var wcfClient = new WcfClient.R75Client(
                certificate,
                useProductionEnvironment,
                maxReceivedMessageSize);

            var skatteyderData = new WcfClient.Model.SkatteyderData();

            // Taken once before the worker starts and passed to the server call as the start time.
            var appStarted = DateTime.Now;

            using (var bw = new BackgroundWorker())
            {
                bw.WorkerReportsProgress = false;
                bw.WorkerSupportsCancellation = false;

                // Captured by both delegates: it is written on the worker thread and read in
                // RunWorkerCompleted, which runs only after DoWork has finished.
                var data = "";

                // what to do in the background thread
                bw.DoWork += delegate
                {
                    data = wcfClient.HentR75AsXml(
                        userData.Year, userData.SeNummer, userData.CprNummer,
                        skatteyderData, appStarted, "");
                };

                // what to do when worker completes its task (notify the user)
                bw.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args)
                {
                    // Error holds an exception thrown in DoWork; only its top-level message is
                    // passed on, and data is then null, which leads to the error screen.
                    if (args.Error != null)
                    {
                        var errorText = args.Error.Message;
                        OnKontrolOplysningerReady(null, errorText, false);
                    }
                    else
                    {
                        // Show data
                        OnKontrolOplysningerReady(data, "", false);
                    }
                };
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// LoadData runs synchronously up to starting the worker, so the progress or chooser screen
        /// is already set when this returns.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LeftDataTreeView.Focus();
            LoadData();

            // Relies on the TreeView template having a Border as its first child with the
            // ScrollViewer first inside it; otherwise the as-cast leaves the field null.
            var border = VisualTreeHelper.GetChild(LeftDataTreeView, 0);
            _treeViewScrollViewer = VisualTreeHelper.GetChild(border, 0) as ScrollViewer;
        }

        /// <summary>
        /// Single sink for cached text, fetched text and fetch errors. Dispatcher.Invoke moves the
        /// work to the UI thread; a caller already on it, like the cached path, runs it at once.
        /// Blank data, an error answer, a mapping failure and any later exception each end on the
        /// error screen. Only a good parse caches fresh data and binds the tree.
        /// </summary>
        private void OnKontrolOplysningerReady(string data, string errorText, bool isCachedData)
        {
            Dispatcher.Invoke(DispatcherPriority.Normal, (Action) (() =>
            {
                try
                {
                    // Whitespace-only text counts as missing. BuildCertificateInfo never returns
                    // blank text, so this error screen always keeps its buttons.
                    if (string.IsNullOrWhiteSpace(data))
                    {
                        _log.Error($"OnKontrolOplysningerReady data null: {errorText}");
                        var certificateErrorMessage = BuildCertificateInfo();
                        ShowErrorScreen(errorText, certificateErrorMessage);
                        return;
                    }

                    try
                    {
                        // The mapping is rebuilt from _inputProperties on every load, so changed
                        // argument values take effect on a retry.
                        var mapping = _appService.BuildR75Mapping(_inputProperties); 
                        _doc = new R75Document(mapping, data);
                        if (_doc.Svar.HasError)
                        {
                            // Cached data never sets _certificate; the no-certificate text then
                            // keeps the Retry and Choose buttons.
                            var simpleName = _certificate?.GetNameInfo(X509NameType.SimpleName, false) ?? BuildCertificateInfo();
                            var errorMessage = _doc.Svar.GetErrorMessage();
                            ShowErrorScreen(errorMessage, simpleName);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex);
                        // The empty certificate text hides the error buttons for a mapping
                        // failure.
                        ShowErrorScreen("Failed to load mapping: " + ex, "");
                        return;
                    }

                    // Text read from the cache is not written back.
                    if (!isCachedData)
                    {
                        // Cache to file
                        try
                        {
                            // Only an empty path skips caching. A null path reaches
                            // GetFullPath, and the failure is caught and logged just below,
                            // so loading still goes on.
                            if (_cacheFilePath != "")
                            {
                                _fileSystem.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_cacheFilePath)));
                                // Fresh server data is written only once it has parsed without an
                                // error answer, so the next start fetches again after an error.
                                _fileSystem.WriteAllText(_cacheFilePath, data);
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Error(ex);
                        }
                    }

                    // State is loaded into the document before the view model is built, so the
                    // tree shows the restored state from the start.
                    _doc.LoadState();

                    LeftDataTreeView.DataContext = new R75MainViewModel(_doc);

                    // Hiding the overlay grid is what uncovers the tree and the right panel.
                    ErrorProgressAndChooseCertificateGrid.Visibility = Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    // When a document with an answer exists, its error message is shown; otherwise
                    // the full exception text is shown.
                    var errorText = _doc != null && _doc.Svar != null ? "11: " + _doc.Svar.GetErrorMessage() : "12: " + ex;
                    var certificateErrorMessage = BuildCertificateInfo();
                    ShowErrorScreen(errorText, certificateErrorMessage);
                    _log.Error(ex);
                }
            }));
        }

        /// <summary>
        /// Gives the simple name and thumbprint on two lines, or fixed text when none is chosen, so
        /// it never returns blank.
        /// </summary>
        private string BuildCertificateInfo()
        {
            if (_certificate == null)
            {
                return "Der er ikke valgt et certifikat";
            }

            var simpleName = _certificate.GetNameInfo(X509NameType.SimpleName, false);
            return $"{simpleName}." + Environment.NewLine +
                   $"(Thumbprint: {_certificate.Thumbprint})";
        }

        /// <summary>
        /// A non-blank certificate text goes first under its own heading, with blank lines between
        /// the parts; with blank certificate text only the error part is returned.
        /// </summary>
        private static string BuildErrorMessage(string errorMessage, string certificateErrorMessage)
        {
            var fejlbesked = "Fejlbesked:" + Environment.NewLine +
                             Environment.NewLine +
                             errorMessage;
            if (string.IsNullOrWhiteSpace(certificateErrorMessage))
            {
                return fejlbesked;
            }
            return
                "Certifikat information:" + Environment.NewLine +
                Environment.NewLine +
                $"{certificateErrorMessage}" + Environment.NewLine +
                Environment.NewLine +
                fejlbesked;
        }

        /// <summary>
        /// The error buttons show only when the certificate text is not blank. Callers pass
        /// BuildCertificateInfo or a fixed text to keep them, and the default empty text hides
        /// them.
        /// </summary>
        private void ShowErrorScreen(string errorMessage, string certificateErrorMessage = "")
        {
            bool hasCertificateErrorMessage = !string.IsNullOrWhiteSpace(certificateErrorMessage);
            ErrorMessage.Text = BuildErrorMessage(errorMessage, certificateErrorMessage);

            ChooseCertificateScreen.Visibility = Visibility.Collapsed;
            LoadingProgressScreen.Visibility = Visibility.Collapsed;
            ErrorScreenDockPanel.Visibility = Visibility.Visible;
            ErrorButtonDockPanel.Visibility = hasCertificateErrorMessage ? Visibility.Visible : Visibility.Collapsed;
        }

        #region Events

        /// <summary>
        /// Replaces the default bring-into-view, which is marked handled, with vertical-only
        /// scrolling that keeps a 2 px margin at the top. Example: with an ActualHeight of 400 and
        /// a 17 px scroll bar, the scrollable height is 383; an item at Y 370 that is 20 high ends
        /// at 390, and since 391 &gt; 383 the offset grows by 390 - 383 + 1 = 8.
        /// </summary>
        private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // cancel the event
            e.Handled = true;

            var element = (UIElement) e.Source;
            var rect = LeftDataTreeView.PointFromScreen(element.PointToScreen(new Point(0, 0)));

            // compare the size of one line with the TreeView ScrollViewer (total TreeView size - one item) and decide to scroll down or to the top
            if (rect.Y < 2)
            {
                // An item above the top edge, for example at Y -30, moves the offset by -32 so the
                // item lands at Y 2.
                _treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset + rect.Y - 2);
            }
            else
            {
                var treeViewScrollable = _treeViewScrollViewer.ActualHeight - SystemParameters.HorizontalScrollBarHeight;
                var itemVisible = rect.Y + element.RenderSize.Height;
                if (itemVisible + 1 > treeViewScrollable)
                {
                    _treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset + itemVisible - treeViewScrollable + 1);
                }
                else
                {
                    _treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset);
                }
            }
        }

        /// <summary>
        /// Saves document and settings state, writes the selected elements to the "out" path, sets
        /// exit code 1, then shows the saving screen while _importTimer runs until the window
        /// closes.
        /// </summary>
        private void OkButtonEksporterValgte_Click(object sender, RoutedEventArgs e)
        {
            _doc.SaveState();

            CustomerStateManager.SaveSettings();
            UserStateManager.SaveSettings();

            var handler = new EksporterHandler();
            handler.AddRange(_doc.SelectedElements);
            handler.Eksporter(_args["out"]);

            // 1 marks an export; CancelButton_Click sets 0.
            R75ViewerApp.ExitCode = 1;

            SetEksporterValgteView();
            _importTimer.Start();
        }

        private void SetEksporterValgteView()
        {
            ErrorProgressAndChooseCertificateGrid.Visibility = Visibility.Visible;
            SavingProgressScreen.Visibility = Visibility.Visible;
            LoadingProgressScreen.Visibility = Visibility.Collapsed;
            ErrorScreenDockPanel.Visibility = Visibility.Collapsed;
            ChooseCertificateScreen.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Method that increments the state of the progressbar.
        /// </summary>
        private void ImportTimer_Tick(object sender, EventArgs e)
        {
            // Each 100 ms tick adds 10 to the bar. With a range of 0 to 100 that takes ten ticks,
            // and then _extraWait adds three more ticks at full before Close.
            if (SavingProgressBar.Value >= SavingProgressBar.Maximum)
            {
                if (_extraWait-- <= 0)
                {
                    Close();
                }
            }
            else
            {
                SavingProgressBar.Value += 10;
            }
        }

        /// <summary>
        /// Ignores null selections and items that are not BaseIndholdViewModel. A real change
        /// records the selection, drops any pending read mark and restarts the delay, so fast
        /// keyboard moves through the tree draw only the last item.
        /// </summary>
        private void IndholdsfortegnelseTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var treeViewSelectedItem = e.NewValue;
            if (treeViewSelectedItem == null)
            {
                return;
            }
            var view = treeViewSelectedItem as BaseIndholdViewModel;
            if (view == null)
            {
                return;
            }

            _selectedViewModel = view;
            _readViewModel = null;

            // Stop timer for updating read status
            if (_readTimer.IsEnabled)
            {
                _readTimer.Stop();
            }

            StartRightPanelTimer();
        }

        /// <summary>
        /// Stopping before Start restarts the full 250 ms interval; the null check covers calls
        /// made before the constructor has created the timer.
        /// </summary>
        private void StartRightPanelTimer()
        {
            if (_rightPanelTimer == null)
            {
                return;
            }
            // Give up tree view a few milliseconds to abort the current view object
            // Otherwise we will show an errormessage over the view items (before the current can be aborted).
            if (_rightPanelTimer.IsEnabled)
            {
                _rightPanelTimer.Stop();
            }
            _rightPanelTimer.Start();
        }

        /// <summary>
        /// Checked means show all columns, that is the expanded view; the panel is then redrawn
        /// after the usual delay.
        /// </summary>
        private void VisAlle_Checked(object sender, RoutedEventArgs e)
        {
            SetReducedViewIfRequested(sender as CheckBox);
            StartRightPanelTimer();
        }

        private void SetReducedViewIfRequested(CheckBox visAlleCheckBox)
        {
            if (visAlleCheckBox == null)
            {
                return;
            }
            // An unchecked or indeterminate box counts as unchecked and selects the reduced view.
            var checkedContent = visAlleCheckBox.IsChecked.HasValue && visAlleCheckBox.IsChecked.Value;
            _useReducedView = !checkedContent;
        }

        /// <summary>
        /// Sets the static flag shared by every view model, refreshes the tree, then calls the tick
        /// handler directly so the right panel redraws at once instead of after the delay. An
        /// indeterminate box leaves the flag unchanged.
        /// </summary>
        private void VisAlleFlag_Checked(object sender, RoutedEventArgs e)
        {
            var flagCheckBox = (CheckBox)sender;
            if (flagCheckBox.IsChecked.HasValue)
            {
                BaseIndholdViewModel.ShowAllFlagsGlobal = flagCheckBox.IsChecked.Value;
            }

            // Refresh tree
            (LeftDataTreeView.DataContext as R75MainViewModel)?.Refresh();

            // Refresh right panel
            RightPanelTimerTick(null, null);
        }
        /// <summary>
        /// Only reached after 1000 milliseconds from the visible of the element
        /// </summary>
        private void ReadTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each start gives at most one mark.
            _readTimer.Stop();
            var selectedItem = (BaseIndholdViewModel)LeftDataTreeView.SelectedItem;
            if (selectedItem != null && ReferenceEquals(selectedItem, _readViewModel))
            {
                selectedItem.MarkAsRead();
            }
        }
        #endregion

        #region Right panel

        /// <summary>
        /// Checks run in order group, sekvens, stamdata, so an item with several flags takes the
        /// first match. An item with none throws.
        /// </summary>
        private static RightPanelViewStateEnum ResolveRightPanelViewState(BaseIndholdViewModel view, bool useReducedView)
        {
            // Hide data panel because data group is selected
            if (view.IsGruppeView)
            {
                return RightPanelViewStateEnum.Hide;
            }

            if (view.IsSekvensView)
            {
                if (!useReducedView)
                {
                    return RightPanelViewStateEnum.ExpandedSekvens;
                }
                return RightPanelViewStateEnum.ReducedSekvens;
            }

            if (view.IsStamdataView)
            {
                return RightPanelViewStateEnum.Stamdata;
            }

            throw new InvalidOperationException("Could not resolve viewstate");
        }

        /// <summary>
        /// Stops the timer so each restart draws once. It returns early when nothing is selected or
        /// the selection has changed since the timer started. Hide collapses the whole panel; the
        /// other states show it after the viewer is filled.
        /// </summary>
        private void RightPanelTimerTick(object sender, EventArgs e)
        {
            // Stop timer
            _rightPanelTimer.Stop();

            var selectedItem = LeftDataTreeView.SelectedItem as BaseIndholdViewModel;

            if (selectedItem == null || !ReferenceEquals(selectedItem, _selectedViewModel))
            {
                return;
            }

            switch (ResolveRightPanelViewState(selectedItem, _useReducedView))
            {
                case RightPanelViewStateEnum.Hide:
                    RightDataPanel.Visibility = Visibility.Collapsed;
                    return;
                case RightPanelViewStateEnum.Stamdata:
                    ShowStamdataIndholdElementView(selectedItem);
                    break;
                case RightPanelViewStateEnum.ExpandedSekvens:
                    ShowSekvensIndholdElementView(selectedItem);
                    break;
                // Both sekvens states go to the same method, which checks _useReducedView again to
                // choose the viewer.
                case RightPanelViewStateEnum.ReducedSekvens:
                    ShowSekvensIndholdElementView(selectedItem);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            RightDataPanel.Visibility = Visibility.Visible;
        }


        private void ShowStamdataIndholdElementView(BaseIndholdViewModel viewModel)
        {
            // The as-cast gives null when the Indhold is not a StamdataIndholdElement.
            var stamdataIndholdElement = viewModel.Indhold as StamdataIndholdElement;

            _stamdataViewer.Populate(stamdataIndholdElement);

            _sekvensViewer.Visibility = Visibility.Collapsed;
            _stamdataViewer.Visibility = Visibility.Visible;
            _reducedSekvensViewer.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Reloads the element's state each time it is shown. It starts the read timer only for
        /// unread items, then fills the reduced or expanded viewer according to _useReducedView.
        /// </summary>
        private void ShowSekvensIndholdElementView(BaseIndholdViewModel viewModel)
        {
            // Load state
            viewModel.Indhold.LoadState();

            // Read timer
            if (viewModel.Unread)
            {
                _readViewModel = viewModel;
                _readTimer.Start();
            }

            // Show reduced or exanded view
            if (_useReducedView)
            {
                ShowReducedSekvensView(viewModel);
            }
            else
            {
                ShowExpandedSekvensView(viewModel);
            }
        }

        private void ShowExpandedSekvensView(BaseIndholdViewModel viewModel)
        {
            var sekvensIndholdElement = viewModel.Indhold as SekvensIndholdElement;
            _sekvensViewer.Populate(sekvensIndholdElement);
            
            _sekvensViewer.Visibility = Visibility.Visible;
            _stamdataViewer.Visibility = Visibility.Collapsed;
            _reducedSekvensViewer.Visibility = Visibility.Collapsed;
        }

        private void ShowReducedSekvensView(BaseIndholdViewModel viewModel)
        {
            var sekvensIndholdElement = viewModel.Indhold as SekvensIndholdElement;
            _reducedSekvensViewer.Populate(sekvensIndholdElement);
            
            _sekvensViewer.Visibility = Visibility.Collapsed;
            _stamdataViewer.Visibility = Visibility.Collapsed;
            _reducedSekvensViewer.Visibility = Visibility.Visible;
        }

        #endregion

        #region Certificate views
        /// <summary>
        /// Retry reloads only with a certificate set, including on the cached path; without one it
        /// shows the missing-certificate error, whose non-blank second text keeps the buttons
        /// available.
        /// </summary>
        private void OnRetryClick(object sender, RoutedEventArgs e)
        {
            if (_certificate == null)
            {
                ShowErrorScreenForMissingCertificate();
                return;
            }

            LoadData();
        }

        private void ShowErrorScreenForMissingCertificate()
        {
            ShowErrorScreen("Der blev ikke fundet et brugbart certifikat til R75 importen", "Intet certifikat");
        }

        /// <summary>
        /// Loads with the chosen certificate for this run only; LoadData skips its lookup because
        /// _certificate is already set.
        /// </summary>
        private void OnUseCertificateClick(object sender, RoutedEventArgs e)
        {
            if (_certificate == null)
            {
                ShowErrorScreenForMissingCertificate();
                return;
            }

            LoadData();
        }

        private void OnAlwaysUseCertificateClick(object sender, RoutedEventArgs e)
        {
            if (_certificate == null)
            {
                ShowErrorScreenForMissingCertificate();
                return;
            }
            // The thumbprint is stored in the Settings value here and saved to disk with the other
            // settings when the window closes. LoadData tries it before
            // _registry.LastUsedCertificate.
            Properties.Settings.Default.DefaultCertificate = _certificate.Thumbprint;

            LoadData();
        }

        /// <summary>
        /// A cancelled chooser returns null, which also clears any certificate chosen earlier and
        /// disables the Use buttons. A chosen one has its thumbprint stored in the registry, which
        /// LoadData tries second.
        /// </summary>
        private void ChooseCertificateAndSaveThumbPrintIfNotNull(CertificateAdapter adapter)
        {
            _certificate = adapter.ChooseCertificateOrNull();

            if (_certificate == null)
            {
                return;
            }
            SaveThumbPrint(_certificate.Thumbprint);

            // Local function
            void SaveThumbPrint(string thumbPrint)
            {
                _registry.LastUsedCertificate = thumbPrint;
            }
        }

        /// <summary>
        /// Both Use buttons stay disabled until a certificate is chosen, so they can only start a
        /// load that has a certificate.
        /// </summary>
        private void SetCertificateTextAndEnableButtons()
        {
            if (_certificate == null)
            {
                CertificateName.Text = "Der er ikke valgt et certifikat";
                AlwaysUseCertificateButton.IsEnabled = false;
                UseCertificateButton.IsEnabled = false;
            }
            else
            {
                CertificateName.Text = BuildCertificateInfo();
                AlwaysUseCertificateButton.IsEnabled = true;
                UseCertificateButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Leaves the overlay grid as it is; both callers reach here while it is already visible,
        /// from LoadData or from the error screen.
        /// </summary>
        private void ShowSelectCertificateView()
        {
            SetCertificateTextAndEnableButtons();

            LoadingProgressScreen.Visibility = Visibility.Collapsed;
            ErrorScreenDockPanel.Visibility = Visibility.Collapsed;
            ChooseCertificateScreen.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Only chooses; loading waits for the Use or Always Use button.
        /// </summary>
        private void OnChooseCertificateClick(object sender, RoutedEventArgs e)
        {
            var adapter = _appService.Factory.CreateCertificateAdapter();
            ChooseCertificateAndSaveThumbPrintIfNotNull(adapter);
            SetCertificateTextAndEnableButtons();
        }

        private void OnChooseCertificateClickFromErrorScreen(object sender, RoutedEventArgs e)
        {
            // Force view
            ShowSelectCertificateView();

            // Trigger button click
            OnChooseCertificateClick(sender, e);
        }
        #endregion

        /// <summary>
        /// 0 marks a cancel, against the 1 set by export.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            R75ViewerApp.ExitCode = 0;
            Close();
        }

        /// <summary>
        /// Returns true only for an existing file with non-blank text. A blank file still sets text
        /// to its content but returns false, so LoadData fetches from the server.
        /// </summary>
        private bool TryReadFromFile(string filePath, out string text)
        {
            if (_fileSystem.FileExists(filePath))
            {
                text = _fileSystem.ReadAllText(filePath);
                return !string.IsNullOrWhiteSpace(text);
            }
            else
            {
                text = null;
                return false;
            }
        }

        /// <summary>
        /// The right-panel states that ResolveRightPanelViewState returns and RightPanelTimerTick
        /// switches on.
        /// </summary>
        private enum RightPanelViewStateEnum
        {
            Hide,
            Stamdata,
            ExpandedSekvens,
            ReducedSekvens
        }

        private static class MyFileVersionInfo
        {
            /// <summary>
            /// Read from the executing assembly's file on each access; the constructor reads it
            /// once.
            /// </summary>
            public static string VersionInfo => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }
    }
}
