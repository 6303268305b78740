/*
 * Main WPF window that reads launch parameters from the application's Properties, finds or asks
 * for a client certificate, and then either loads R75 data from a cache file or fetches it on a
 * background worker. The loading, error, certificate-choice, input-error and saving panels are
 * overlays switched by Visibility, and the retry and certificate buttons all re-enter LoadData,
 * which keeps any certificate already found in _certificate. Once data arrives,
 * OnKontrolOplysningerReady parses it, loads the mapping, writes the cache and binds the tree.
 * Selecting a tree item starts a 250 ms timer that fills one of three detail viewers, and a
 * further 1 s timer marks the item read. Export writes the selected elements to the "out" path,
 * sets exit code 1 and runs a progress animation before closing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Markup;
using System.Globalization;
using R75Viewer.Model;
using R75Viewer.Model.Eksport;
using R75Viewer.DataViewer;
using R75Viewer.Model.Mappings;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using R75Viewer.Client;
using R75Viewer.Client.Model;
using System.IO;
using R75Viewer.Model.UserSettings;
using log4net;

namespace R75Viewer
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Besides logging, the debug level also decides in LoadData whether an existing cache file
		/// is ignored.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof(MainWindow));

		/// <summary>
		/// Assigned as soon as the data parses, even when the parsed answer then reports an error.
		/// </summary>
		private R75Document _doc;

		/// <summary>
		/// Debounce timer: each selection change restarts it, so only an item that stays selected
		/// for 250 ms gets populated.
		/// </summary>
		private readonly DispatcherTimer _timer;
		/// <summary>
		/// Drives the saving progress bar after export, adding 10 per 100 ms tick.
		/// </summary>
		private readonly DispatcherTimer _importTimer;
		/// <summary>
		/// One-shot 1 s timer: an unread item is marked read only if it is still selected when this
		/// fires.
		/// </summary>
		private readonly DispatcherTimer _readTimer;
		/// <summary>
		/// Item that started the last debounce; timer_Tick ignores ticks when the current selection
		/// differs.
		/// </summary>
		private BaseIndholdView _selectedView;
		/// <summary>
		/// Unread item waiting on _readTimer; cleared on every selection change.
		/// </summary>
		private BaseIndholdView _readView;

		/// <summary>
		/// Located in Window_Loaded from the TreeView's visual tree and used for the manual
		/// scrolling in TreeViewItem_RequestBringIntoView.
		/// </summary>
		private ScrollViewer _treeViewScrollViewer;
		/// <summary>
		/// Kept across LoadData calls; once set, the certificate store search is skipped.
		/// </summary>
		private X509Certificate2 _certificate;

		/// <summary>
		/// Either the "cache" parameter or a per-cpr, per-year file next to the executing assembly.
		/// </summary>
		private string _cacheFilePath;

		public User User;
		public decimal? EqualTo { get; private set; }

		/// <summary>
		/// All three viewers live in pnlData at once, and timer_Tick makes at most one of them
		/// visible.
		/// </summary>
		private readonly SekvensViewer _sekvensViewer=new SekvensViewer();
		private readonly StamdataViewer _stamdataViewer = new StamdataViewer();
		private readonly ReducedSekvensViewer _reducedSekvensViewer = new ReducedSekvensViewer();
		/// <summary>
		/// True means the reduced sequence view; the VisAlle checkbox turns it off when checked.
		/// </summary>
		bool _useReducedView = true;
		/// <summary>
		/// Extra 100 ms ticks after the bar is full before closing: starting at 2, the ticks see 2,
		/// 1 and then 0, so the window closes on the third tick.
		/// </summary>
		int extraWait = 2;

		private class MyFileVersionInfo
		{
			/// <summary>
			/// Reads FileVersion from the version resource of the executing assembly's file, for
			/// the log and the window title.
			/// </summary>
			public static string VersionInfo
			{
				get
				{
					Assembly assembly = Assembly.GetExecutingAssembly();
					System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
					string version = fileVersionInfo.FileVersion;
					return version;
				}
			}
		}

		public MainWindow()
		{
			// Makes every FrameworkElement default to the current culture, so bound numbers and
			// dates follow the user's locale; WPF throws if this metadata is overridden twice, so
			// it may run only once per AppDomain.
			FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
			
			InitializeComponent();
			
			// Viewers start collapsed until a tree selection is handled.
			pnlData.Children.Add(_sekvensViewer);
			pnlData.Children.Add(_stamdataViewer);
			pnlData.Children.Add(_reducedSekvensViewer);
			_sekvensViewer.Visibility = Visibility.Collapsed;
			_stamdataViewer.Visibility = Visibility.Collapsed;
			_reducedSekvensViewer.Visibility = Visibility.Collapsed;
		
			_timer = new DispatcherTimer();
			_timer.Interval = TimeSpan.FromMilliseconds(250);
			_timer.Tick += timer_Tick;

			_importTimer = new DispatcherTimer();
			_importTimer.Interval = TimeSpan.FromMilliseconds(100);
			_importTimer.Tick += importTimer_Tick;

            _readTimer = new DispatcherTimer();
            _readTimer.Interval = TimeSpan.FromMilliseconds(1000);
            _readTimer.Tick += readTimer_Tick;

			// Apply settings
			Top = Properties.Settings.Default.WindowLocation.Y;
			// Restores the bounds that OnClosing saved.
			Left = Properties.Settings.Default.WindowLocation.X;
			Width = Properties.Settings.Default.WindowSize.Width;
			Height = Properties.Settings.Default.WindowSize.Height;

			// Log binding errors
			System.Diagnostics.PresentationTraceSources.DataBindingSource.Switch.Level = System.Diagnostics.SourceLevels.Error;

			// Version info
			string version = MyFileVersionInfo.VersionInfo;
			Log.Debug(string.Format("Initialize main window, R75, version [{0}]", version));
			Title = string.Format("{0}, version {1}", Title, version);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);

			// Doubles are truncated to int when saved; this also persists LastUsedCertificate and
			// DefaultCertificate, which are set elsewhere.
			Properties.Settings.Default.WindowLocation = new System.Drawing.Point((int) Left, (int) Top);
			Properties.Settings.Default.WindowSize = new System.Drawing.Size((int) Width, (int) Height);
			Properties.Settings.Default.Save();
		}
		
		/// <summary>
		/// Hides the other overlay panels and shows the text; it leaves LoadingScreen as it is.
		/// </summary>
		private void ShowInputError(String text)
		{
		    LoadingProgressScreen.Visibility = Visibility.Collapsed;
			LoadingErrorScreen.Visibility = Visibility.Collapsed;
			ChooseCertificateScreen.Visibility = Visibility.Collapsed;
			InputErrorScreen.Visibility = Visibility.Visible;
			InputErrorMessage.Text = text;
		}

		/// <summary>
		/// Checks parameters in order (ParamsInvalid, cpr, aar, map, out, map file exists),
		/// stopping at the first failure, then loads settings, picks a certificate and starts
		/// loading. Any exception, such as a non-numeric "aar" making Convert.ToInt32 throw, lands
		/// in the catch at the end.
		/// </summary>
		private void LoadData()
		{
			var userData = Users.CurrentUser.UserData;

			userData.SetMaxReceivedMessageSize(Properties.Settings.Default.MaxReceivedMessageSize);

			try
			{
				LoadingScreen.Visibility = Visibility.Visible;
				LoadingProgressScreen.Visibility = Visibility.Visible;
				LoadingErrorScreen.Visibility = Visibility.Collapsed;
				ChooseCertificateScreen.Visibility = Visibility.Collapsed;
				InputErrorScreen.Visibility = Visibility.Collapsed;

				if (R75ViewerApp.ParamsInvalid)
				{
					ShowInputError("Der opstod en fejl under indlæsning af parameterene");
					return;
				}

				//SeNummer
				if ("" + System.Windows.Application.Current.Properties["se_nummer"] != "")
					userData.SeNummer = "" + System.Windows.Application.Current.Properties["se_nummer"];

				//CprNummer
				if ("" + System.Windows.Application.Current.Properties["cpr"] == "")
				{
					// Prefixing "" turns a missing (null) property into "", so an absent cpr and
					// an empty cpr both stop here.
					ShowInputError("parameteren cpr skal medsendes");
					return;
				}
				else
					userData.CprNummer = "" + System.Windows.Application.Current.Properties["cpr"];

				//Year
				if ("" + System.Windows.Application.Current.Properties["aar"] == "")
				{
					ShowInputError("parameteren aar skal medsendes");
					return;
				}
				else
					userData.Year = Convert.ToInt32("" + System.Windows.Application.Current.Properties["aar"]);

				//MappingPath
				if ("" + System.Windows.Application.Current.Properties["map"] == "")
				{
					ShowInputError("parameteren map skal medsendes");
					return;
				}

				//Out
				if ("" + System.Windows.Application.Current.Properties["out"] == "")
				{
					ShowInputError("parameteren out skal medsendes");
					return;
				}

				// Existence of the map file is checked only after "out" is present, so the input
				// errors appear in that order.
				if (File.Exists("" + System.Windows.Application.Current.Properties["map"]) == false)
				{
					ShowInputError("parameteren map skal pege på en fil der findes");
					return;
				}

				//UseProductionEnvironment
				if ("" + System.Windows.Application.Current.Properties["production"] == "true")
					userData.UseProductionEnvironment = true;

				// The mere presence of "lic" turns licence use on; only a non-empty value also
				// sets LicensType.
				if (System.Windows.Application.Current.Properties["lic"] == null)
				{
					userData.AnvendLicens = false;
				}

				if (System.Windows.Application.Current.Properties["lic"] != null)
				{
					userData.AnvendLicens = true;
					if ("" + System.Windows.Application.Current.Properties["lic"] != "")
						userData.LicensType = "" + System.Windows.Application.Current.Properties["lic"];
				}

				// First candidate in the lookup chain: "cert" parameter, then the customer state
				// thumbprint, then DefaultCertificate, then LastUsedCertificate, then the
				// selection dialog.
				var certificateThumbprint = "" + System.Windows.Application.Current.Properties["cert"];

				// Customer settings must be loaded before the search, because
				// CustomerStateManager.CertificateThumbprint is the second candidate.
				UserStateManager.LoadSettings("" + System.Windows.Application.Current.Properties["ucfg"]);
				CustomerStateManager.LoadSettings("" + System.Windows.Application.Current.Properties["ccfg"]);

				// Find eller vælg certifikatet
				if (_certificate == null)
				{
					X509Store store = new X509Store(StoreLocation.CurrentUser);
					store.Open(OpenFlags.ReadOnly);
					try
					{
						X509Certificate2Collection certificates = store.Certificates;

						// Find a specific certificate by thumbprint
						foreach (X509Certificate2 certificate in certificates)
						{
							// Plain string equality, so the thumbprint must match the store's form
							// exactly (uppercase hex, no spaces).
							if (certificate.Thumbprint == certificateThumbprint)
							{
								_certificate = certificate;
								break;
							}
						}

						// Find a specific certificate by thumbprint
						if (_certificate == null)
						{
							foreach (X509Certificate2 certificate in certificates)
							{
								if (certificate.Thumbprint == CustomerStateManager.CertificateThumbprint)
								{
									_certificate = certificate;
									break;
								}
							}
						}

						// Find a specific certificate by thumbprint
						if (_certificate == null)
						{
							foreach (X509Certificate2 certificate in certificates)
							{
								if (certificate.Thumbprint == Properties.Settings.Default.DefaultCertificate)
								{
									_certificate = certificate;
									break;
								}
							}
						}

						// The last used certificate is not applied silently: the confirmation
						// screen shows its name and the method returns. OnUseCertificateClick then
						// calls LoadData again, which skips this search because _certificate is
						// now set.
						if (_certificate == null)
						{
							// Let the user confirm the last used certificate
							if (!string.IsNullOrEmpty(Properties.Settings.Default.LastUsedCertificate))
							{
								certificates = store.Certificates;

								foreach (X509Certificate2 certificate in certificates)
								{
									if (certificate.Thumbprint == Properties.Settings.Default.LastUsedCertificate)
									{
										_certificate = certificate;
										break;
									}
								}

								if (_certificate != null)
								{
									CertificateName.Text = _certificate.GetNameInfo(X509NameType.SimpleName, false);

									LoadingProgressScreen.Visibility = Visibility.Collapsed;
									ChooseCertificateScreen.Visibility = Visibility.Visible;

									return;
								}
							}

							// Select certificate
							X509Certificate2Collection collection = store.Certificates;
							// A cancelled dialog returns an empty collection, which leads to the
							// error screen with retry and choose options.
							collection = X509Certificate2UI.SelectFromCollection(collection, "Certifikat", "Vælg et certifikat", X509SelectionFlag.SingleSelection);

							if (collection.Count == 1)
							{
								_certificate = collection[0];
							}
							else
							{
								LoadingProgressScreen.Visibility = Visibility.Collapsed;
								LoadingErrorScreen.Visibility = Visibility.Visible;
								return;
							}
						}
					}
					finally
					{
						// Runs on every path, including the early return for the confirmation
						// screen.
						store.Close();
					}
				}

				userData.UserCertificate = _certificate;

				// Cache
				if ("" + System.Windows.Application.Current.Properties["cache"] == "")
				{
					// Directory of the executing assembly, giving a file named
					// cache.<cpr>.<aar>.xml.
					string myDocuments = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
					_cacheFilePath = System.IO.Path.Combine(myDocuments, "cache." + System.Windows.Application.Current.Properties["cpr"] + "." + System.Windows.Application.Current.Properties["aar"] + ".xml");
				}
				else
				{
					_cacheFilePath = "" + System.Windows.Application.Current.Properties["cache"];
				}

				var cacheFileExists = File.Exists(_cacheFilePath);

				// With debug logging on, data is always fetched again even if a cache file exists.
				bool useCachedData = Log.IsDebugEnabled ? false : cacheFileExists;

				if (useCachedData)
				{
					// Passes isCachedData true, so the cached text is not written back.
					OnKontrolOplysningerReady(File.ReadAllText(_cacheFilePath), null, true);
				}
				else
				{
					// Returns at once; the result arrives later through the worker's completion
					// handler.
					FetchR75Data(userData);
				}
			}
			catch (Exception e)
			{
				// Joins the messages of the exception chain with CRLF, so an outer "A" wrapping
				// "B" shows as "A\r\nB".
				string text = e.Message;
				while (e.InnerException != null)
				{
					e = e.InnerException;
					text = text + "\r\n" + e.Message;
				}

				ShowInputError(text);
			}
		}

		private void FetchR75Data(UserData userData)
		{
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                // The client is built on the UI thread from the user data, and only the fetch call
                // runs on the worker.
                R75Client client = new R75Client(userData.UserCertificate, userData.UseProductionEnvironment, userData.MaxReceivedMessageSize);
                var skatteyderData = new SkatteyderData();
                var appStarted = DateTime.Now;

                worker.WorkerReportsProgress = false;
                worker.WorkerSupportsCancellation = false;

                string data = "";

                worker.DoWork += new DoWorkEventHandler(delegate(object sender, DoWorkEventArgs evtArgs)
                {
                    // Runs on the worker thread; the captured data variable is read only in the
                    // completion handler, after the work has ended.
                    data = client.HentR75AsXml(userData.Year, userData.SeNummer, userData.CprNummer, skatteyderData, appStarted, "");
                });

                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object sender, RunWorkerCompletedEventArgs evtArgs)
                {
                    // Error is set when HentR75AsXml throws; only its message is passed on, and
                    // the null data selects the error branch.
                    if (evtArgs.Error != null)
                    {
                        OnKontrolOplysningerReady(null, evtArgs.Error.Message, false);
                    }
                    else
                    {
                        OnKontrolOplysningerReady(data, "", false);
                    }
                });

                worker.RunWorkerAsync();
            }
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			tvIndholdsfortegnelse.Focus();

			// LoadData runs before the tree template lookup below, and it may return while the
			// fetch is still running.
			LoadData();
			
			// Find scrollviewer til TreeView
			DependencyObject border = VisualTreeHelper.GetChild(tvIndholdsfortegnelse, 0);
			if (border != null)
			{
				// Expects the TreeView template's first child to be a Border whose first child is
				// the ScrollViewer; the as-cast yields null otherwise.
				_treeViewScrollViewer = VisualTreeHelper.GetChild(border, 0) as ScrollViewer;
			}
		}

		/// <summary>
		/// Dispatcher.Invoke runs the body synchronously on the UI thread whether it is called from
		/// LoadData or from the worker completion. The order is: error on null data, parse, error
		/// answer check, mapping load, cache write, state load, binding, then remembering the
		/// certificate.
		/// </summary>
		private void OnKontrolOplysningerReady(string data, string errorText, bool isCachedData)
		{
			Dispatcher.Invoke(DispatcherPriority.Normal,new Action(delegate
			{
                try
                {
					if (data == null)
					{
						// Data is null only when the background fetch failed.
						ErrorCertificateName.Text = _certificate.GetNameInfo(X509NameType.SimpleName, false);
						ErrorMessage.Text = errorText;

						LoadingProgressScreen.Visibility = Visibility.Collapsed;
						LoadingErrorScreen.Visibility = Visibility.Visible;
						
						return;
					}

					// Now go on...
					_doc = new R75Document(data);

                    // A response can parse yet carry an error answer; that message is shown
                    // instead.
                    if (_doc.Svar.HasError)
					{
						ErrorCertificateName.Text = _certificate.GetNameInfo(X509NameType.SimpleName, false);
						ErrorMessage.Text = _doc.Svar.GetErrorMessage();

						LoadingProgressScreen.Visibility = Visibility.Collapsed;
						LoadingErrorScreen.Visibility = Visibility.Visible;

						return;
					}

					try
					{
						string map = "" + System.Windows.Application.Current.Properties["map"];
						R75Mapping starterMapping = new R75Mapping(map);
						// Static property, so the mapping applies to every R75Document in the
						// process.
						R75Document.Mapping = starterMapping;
					}
					catch (Exception ex)
					{
						ShowInputError("Failed to load mapping: " + ex);
						return;
					}

					// Only freshly fetched data that parsed without an error answer is written back.
					// A failed cache write is swallowed so the data is still shown.
					if (!isCachedData)
					{
						// Gem til cache ...
						try
						{
							if (_cacheFilePath != "")
							{
								// Creates the folder for a custom cache path before writing.
								Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_cacheFilePath)));

								File.WriteAllText(_cacheFilePath, data);
							}
						}
						catch (Exception)
						{
							// Ignore
						}
					}

					// Runs after the mapping is set and before the view model is built over the
					// document.
					_doc.LoadState();
					tvIndholdsfortegnelse.DataContext = new R75ViewModel(_doc);

					LoadingScreen.Visibility = Visibility.Collapsed;

					CustomerStateManager.CertificateThumbprint = _certificate.Thumbprint;
					// Saved to disk only when OnClosing calls Settings.Save.
					Properties.Settings.Default.LastUsedCertificate = _certificate.Thumbprint;
				}
				catch (Exception ex)
				{
					ErrorCertificateName.Text = _certificate.GetNameInfo(X509NameType.SimpleName, false);
					if (_doc != null && _doc.Svar != null)
					{
                        // Prefix 11 marks a failure after the answer was parsed; prefix 12 shows
                        // the full exception when there is no parsed answer.
                        ErrorMessage.Text = "11: " + _doc.Svar.GetErrorMessage();
					}
					else
					{
						ErrorMessage.Text = "12: " + ex.ToString();
					}

					LoadingProgressScreen.Visibility = Visibility.Collapsed;
					LoadingErrorScreen.Visibility = Visibility.Visible;
				}
			}));

		}

		/// <summary>
		/// Replaces the default bring-into-view, which Handled suppresses. If the item's top is
		/// above y=2, it scrolls up so the top sits at 2. Otherwise it scrolls down just enough to
		/// show the item's bottom above the horizontal scrollbar. Example: viewport 300, scrollbar
		/// 17, so d1 is 283; an item at 270 with height 20 gives d2 290, and 291 &gt; 283 scrolls
		/// down by 8.
		/// </summary>
		private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			e.Handled = true;

			UIElement visual = (UIElement)e.Source;
			Point d = tvIndholdsfortegnelse.PointFromScreen(visual.PointToScreen(new Point(0, 0)));
			if (d.Y < 2)
			{
				_treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset + d.Y - 2);
			}
			else
			{
				double d1 = _treeViewScrollViewer.ActualHeight - SystemParameters.HorizontalScrollBarHeight;
				double d2 = d.Y + visual.RenderSize.Height;
				if (d2 + 1 > d1)
				{
					_treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset + d2 - d1 + 1);
				}
				else
				{
					_treeViewScrollViewer.ScrollToVerticalOffset(_treeViewScrollViewer.VerticalOffset);
				}
			}
		}

		/// <summary>
		/// Recursive walk that collects only selected leaves; Valgt on an element with children is
		/// never checked.
		/// </summary>
		private void GennemloebElement(IndholdElement element, List<IndholdElement> elementerTilEksport)
		{
			if (element.Indeks.Count > 0)
			{
				foreach (IndholdElement r75ViewerIndholdElement in element.Indeks)
				{
					GennemloebElement(r75ViewerIndholdElement, elementerTilEksport);
				}
			}
			else if (element.Valgt)
			{
				elementerTilEksport.Add(element);
			}
		}

		private void EksporterValgte_Click(Object sender, RoutedEventArgs e)
		{
			// Document and settings state are saved before the export, which runs synchronously
			// here.
			_doc.SaveState();

			CustomerStateManager.SaveSettings();
			UserStateManager.SaveSettings();

			EksporterHandler eksporterer = new EksporterHandler();
			eksporterer.AddRange(_doc.SelectedElements);

			eksporterer.Eksporter("" + System.Windows.Application.Current.Properties["out"]);

			// Fortæl Main eksporteringen bør stoppe
			R75ViewerApp.ExitCode = 1;

			// Vis progress
			LoadingScreen.Visibility = Visibility.Visible;
			SavingProgressScreen.Visibility = Visibility.Visible;
			LoadingProgressScreen.Visibility = Visibility.Collapsed;
			LoadingErrorScreen.Visibility = Visibility.Collapsed;
			ChooseCertificateScreen.Visibility = Visibility.Collapsed;
			InputErrorScreen.Visibility = Visibility.Collapsed;
			
			_importTimer.Start();
		}

		private void importTimer_Tick(Object sender, EventArgs e)
		{
			// With a Maximum of 100, for example, the bar fills after 10 ticks (about 1 s), then
			// extraWait adds three more ticks.
			if (SavingProgressBar.Value < SavingProgressBar.Maximum)
			{
				SavingProgressBar.Value += 10;
			}
			else
			{
				if (extraWait-- <= 0)
				{
					Close();
				}
			}
		}

		void tvIndholdsfortegnelse_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Only records the selection and restarts the debounce; the viewers are filled later
			// in timer_Tick.
			var view = (BaseIndholdView)e.NewValue;
			_selectedView = view;
			_readView = null;
			if (_readTimer.IsEnabled)
				_readTimer.Stop();
			if (_timer.IsEnabled)
				_timer.Stop();
			_timer.Start();
		}

		void VisAlle_Checked(object sender, RoutedEventArgs e)
		{
			var checkBox = (CheckBox)sender;
			// Checked means show everything, so the full sequence viewer is used.
			_useReducedView = !checkBox.IsChecked.Value;
			// Guards against the handler running before the constructor has created the timer; a
			// running timer is restarted to repopulate with the new mode.
			if (_timer != null)
			{
				if (_timer.IsEnabled)
					_timer.Stop();
				_timer.Start();
			}
		}

		void VisAlleFlag_Checked(object sender, RoutedEventArgs e)
		{
			var checkBox = (CheckBox)sender;
			// Static flag shared by every view; after Refresh, timer_Tick is called directly so
			// the detail panel updates without the debounce delay.
			BaseIndholdView.ShowAllFlags = checkBox.IsChecked.Value;

			var viewSource = tvIndholdsfortegnelse.DataContext as R75ViewModel;
			viewSource.Refresh();
			timer_Tick(null, null);
		}

        void readTimer_Tick(Object sender, EventArgs e)
        {
            // One-shot: stopping first means each unread selection gets a single check.
            _readTimer.Stop();
            
            // Don't mark as read if a new item is now selected
            BaseIndholdView view = (BaseIndholdView)tvIndholdsfortegnelse.SelectedItem;
            if (view != null && view == _readView)
                view.MarkAsRead();
        }

		void timer_Tick(Object sender, EventArgs e)
        {
			_timer.Stop();

			BaseIndholdView view = (BaseIndholdView)tvIndholdsfortegnelse.SelectedItem;

			// Drops a tick when the selection has changed since the timer started.
			if (view == null || view != _selectedView)
			{
				return;
			}

			SekvensIndholdElement element = view.Indhold as SekvensIndholdElement;
			if (element != null)
			{
				// State is loaded before the read check and before populating.
				element.LoadState();
                // An unread sequence is marked read only after a further second of being selected.
                if (view.Unread)
                {
                    _readView = view;
                    _readTimer.Start();
                }
				if (_useReducedView)
				{
					_reducedSekvensViewer.Populate(view.Indhold as SekvensIndholdElement);

					_sekvensViewer.Visibility = Visibility.Collapsed;
					_stamdataViewer.Visibility = Visibility.Collapsed;
					_reducedSekvensViewer.Visibility = Visibility.Visible;
				}
				else
				{
					_sekvensViewer.Populate(view.Indhold as SekvensIndholdElement);

					_sekvensViewer.Visibility = Visibility.Visible;
					_stamdataViewer.Visibility = Visibility.Collapsed;
					_reducedSekvensViewer.Visibility = Visibility.Collapsed;
				}
			}
			else if (view.Indhold is StamdataIndholdElement)
			{
				_stamdataViewer.Populate(view.Indhold as StamdataIndholdElement);

				_sekvensViewer.Visibility = Visibility.Collapsed;
				_stamdataViewer.Visibility = Visibility.Visible;
				_reducedSekvensViewer.Visibility = Visibility.Collapsed;
			}
			else
			{
				// Other content types hide every viewer.
				_sekvensViewer.Visibility = Visibility.Collapsed;
				_stamdataViewer.Visibility = Visibility.Collapsed;
				_reducedSekvensViewer.Visibility = Visibility.Collapsed;
			}
		}

		private void OnRetryClick(object sender, RoutedEventArgs e)
		{
			LoadData();
		}

		private void OnUseCertificateClick(object sender, RoutedEventArgs e)
		{
			LoadData();
		}

		private void OnAlwaysUseCertificateClick(object sender, RoutedEventArgs e)
		{
			// Stored as the default, so later launches find this certificate at the third lookup
			// step; like all settings, it is saved only in OnClosing.
			Properties.Settings.Default.DefaultCertificate = _certificate.Thumbprint;

			LoadData();
		}

		/// <summary>
		/// Lets the user pick a different certificate; if the dialog is cancelled nothing changes
		/// and the current screen stays.
		/// </summary>
		private void OnChooseCertificateClick(object sender, RoutedEventArgs e)
		{
			X509Store store = new X509Store(StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadOnly);
			try
			{
				X509Certificate2Collection collection = store.Certificates;

				// Select certificate
				collection = X509Certificate2UI.SelectFromCollection(collection, "Certifikat", "Vælg et certifikat", X509SelectionFlag.SingleSelection);

				if (collection.Count == 1)
				{
					_certificate = collection[0];

					LoadData();
				}
			}
			finally
			{
				store.Close();
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			// 0 marks a cancel, while a completed export sets 1.
			R75ViewerApp.ExitCode = 0;
			Close();
		}
	}
}
