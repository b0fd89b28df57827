/*
 * Follows a combat log file in a chosen directory on a background task and turns the chosen
 * character's physical hits into live statistics. The reader task fills three stores: session
 * totals, a ring of time buckets covering the tracking window, and a queue of recent hits. Each
 * pass it redraws the labels and both graphs through the dispatcher. The constructor must clear
 * the session, size the window and allocate the buckets before the loop starts. Opening the
 * settings or the name dialog cancels the loop, and ApplySettings rebuilds the buckets, resizes
 * the window and starts a new loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WpfApp1
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Damage fields are parsed with a fixed en-US culture, so a '.' decimal separator reads
		/// the same on any user locale.
		/// </summary>
		private NumberStyles styles = NumberStyles.Any;
		private CultureInfo provider = CultureInfo.CreateSpecificCulture("en-US");
		private string logDir;
		private string charNameFull = "";
		private int loglines = 0;

		/// <summary>
		/// Cancelled and replaced on every restart; token keeps the current loop's token so a
		/// finishing task can tell whether it is still the current loop.
		/// </summary>
		private CancellationTokenSource cTokenSource = new CancellationTokenSource();
		private CancellationToken token;

		/// <summary>
		/// One parsed hit, kept only for the per-hit graph.
		/// </summary>
		struct Hit
		{
			public bool CA;
			public bool Crit;
			public bool Deflect;
			public double DamageBase;
			public double Damage;
			/// <summary>
			/// Damage divided by DamageBase; it stays 0 when both are 0.
			/// </summary>
			public double Effectivness;
		}
		/// <summary>
		/// Set to the graph width in pixels by ReloadWindowSettings, so the queue holds one hit per
		/// pixel column.
		/// </summary>
		private int hitTrackerLength = 0;
		/// <summary>
		/// Written by the reader task and cleared from the menu; both do it under lock(Hits).
		/// </summary>
		private Queue<Hit> Hits = new Queue<Hit>();
		
		/// <summary>
		/// Running totals; DebuffSum and DebuffCount only include hits whose effectiveness is above
		/// 1.
		/// </summary>
		struct Counters {
			public int HitCounter;
			public int CACounter;
			public int CritCounter;
			public double Damage;
			public double DamageBase;
			public double DebuffSum;
			public double DebuffCount;
		}
		/// <summary>
		/// Totals since the last session clear, paired with sessionTimer for DPS.
		/// </summary>
		private Counters sessionCounters;
		private Stopwatch sessionTimer;
		/// <summary>
		/// Time buckets, oldest first; the last element is the bucket being filled now, and
		/// trackerPivot is when it began.
		/// </summary>
		private Counters[] trackerCounters;
		private DateTime trackerPivot;




		public MainWindow()
		{
			InitializeComponent();


			// Only positive stored positions are applied, so the default of 0 keeps the window's
			// own placement.
			if (Properties.Settings.Default.windowLeft > 0)
			{
				this.mainWindow.Left = Properties.Settings.Default.windowLeft;
			}
			if (Properties.Settings.Default.windowTop > 0)
			{
				this.mainWindow.Top = Properties.Settings.Default.windowTop;
			}

			Application.Current.MainWindow.Opacity = Properties.Settings.Default.WindowOpacity;
			Application.Current.MainWindow.AllowsTransparency = Properties.Settings.Default.WindowTransparencyEnabled;

			// ClearSessionCounters starts the timer the loop reads, ReloadWindowSettings sets
			// hitTrackerLength, and initTracker allocates trackerCounters, all before the loop
			// indexes them.
			ClearSessionCounters();
			ReloadWindowSettings();
			initTracker();
			StartMainLoop();
		}


		private void StartMainLoop()
		{

			// The previous loop is cancelled before any check below can return early, so a stale
			// reader stops even if the new settings are rejected.
			cTokenSource.Cancel();
			heading1.Text = "";
			content1.Text = "";

			// A value of 1 picks logDir2; 0 and any other value pick logDir.
			switch (Properties.Settings.Default.usedLogDir)
			{
				case 0:
					logDir = Properties.Settings.Default.logDir;
					break;
				case 1:
					logDir = Properties.Settings.Default.logDir2;
					break;
				default:
					logDir = Properties.Settings.Default.logDir;
					break;
			}

			// Returning here leaves no reader running; the settings menu goes through
			// ApplySettings and calls this method again.
			if (logDir == "" || !Directory.Exists(logDir))
			{
				heading1.Text = "Log directory Error.";
				content1.Text = "Log directory not set or not found!\nRight click to open settings menu.";
				directoryCircle.Fill = Brushes.Red;
				return;
			}
			directoryCircle.Fill = Brushes.Green;


			charNameFull = Properties.Settings.Default.charNameFull;
			if (charNameFull == "")
			{
				heading1.Text = "Characther name Errror.";
				content1.Text = "Character name not set!\nRight click to open settings menu.";
				charNameCircle.Fill = Brushes.Red;
				return;
			}
			charNameCircle.Fill = Brushes.Green;



			// A cancelled source cannot be reused. loopToken is captured so that, when this task
			// ends, the indicator turns red only if no newer loop has replaced token.
			cTokenSource = new CancellationTokenSource();
			token = cTokenSource.Token;
			CancellationToken loopToken = token;
			Task.Run(() =>
			{
				ReadFiles(loopToken);
				// Any exception from the invoke is swallowed, so the task ends quietly.
				try
				{
					this.Dispatcher.Invoke(() =>
					{
						if (loopToken == token) ReaderThread.Fill = Brushes.Red;
					});
				}
				catch (Exception)
				{

				}

			}, token);

		}

		
		/// <summary>
		/// Polls about every 100 ms until the token is cancelled or opening the file fails. Each
		/// pass opens the file if needed, otherwise reads the new lines; it then refreshes the
		/// session text, rotates the buckets and redraws the bucket graph.
		/// </summary>
		void ReadFiles(CancellationToken token)
		{
			this.Dispatcher.Invoke(() =>
			{
				ReaderThread.Fill = Brushes.Green;
			});
			
			string filenameCombatLogService = logDir + "\\CombatLog.log";
			
			FileStream fileStreamService = null;
			StreamReader streamReaderService = null;


			void abort()
			{
				this.Dispatcher.Invoke(() =>
				{
					heading1.Text = "Error opening log file.";
					bottomText.Text = "Error opening log file.";
				});
			}


			while (!token.IsCancellationRequested)
			{
				token.ThrowIfCancellationRequested();

				// Null stream or reader means the log has not been opened yet.
				if (fileStreamService == null || streamReaderService == null)
				{
					this.Dispatcher.Invoke(() =>
					{
						combatLogCircle.Fill = Brushes.Red;
					});

					if (File.Exists(filenameCombatLogService))
					{
						try
						{
							// ReadWrite sharing lets the writer keep appending; seeking to the end
							// means only lines written after opening are counted.
							fileStreamService = new FileStream(filenameCombatLogService, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
							fileStreamService.Seek(0, SeekOrigin.End);
							streamReaderService = new StreamReader(fileStreamService);
							if (streamReaderService == null)
							{
								abort();
								return;
							}
						}
						catch (IOException)
						{
							abort();
							return;
						}

						this.Dispatcher.Invoke(() =>
						{
							combatLogCircle.Fill = Brushes.Green;
							bottomText.Text = "";
						});
					}
					else
					{
						this.Dispatcher.Invoke(() =>
						{
							heading1.Text = "Waiting for logs.";
							content1.Text = "Enable combat log with \"/combatlog 1\" command.";
						});
						// While the file is missing, the loop retries every 500 ms and skips the
						// statistics refresh.
						Thread.Sleep(500);
						continue;
					}

				}
				else
				{

					string lastDeath = "";
					string s;
					double damage, damageBase;
					bool freshData = false;

					// Reads up to the current end; ReadLine returns null there, and the next pass
					// resumes from the same position.
					while ((s = streamReaderService.ReadLine()) != null)
					{
						var sarray = s.Split(',');
						// Only 12-field lines count. A death is field 5 holding the name and field
						// 9 holding "Kill", reported with fields 6, 10 and 11. A hit is field 1
						// holding the name, field 8 equal to "Physical", and fields 10 and 11
						// parsing as damage and base damage.
						if (sarray.Length == 12)
						{
							if (charNameFull != "" && sarray[5].IndexOf(charNameFull) != -1 && sarray[9].IndexOf("Kill") != -1)
							{
								lastDeath = "Last death to " + sarray[6] + "\n";
								lastDeath += sarray[10] + " " + sarray[11];
							}   // onlooser Killed
							if (charNameFull != "" && sarray[1].IndexOf(charNameFull) != -1 && sarray[8] == "Physical"
								&& double.TryParse(sarray[10], styles, provider, out damage) && double.TryParse(sarray[11], styles, provider, out damageBase))
							{
								Hit hit = new Hit();

								// Every hit is added to the newest bucket.
								int iLastBar = trackerCounters.Length - 1;
								if (sarray[9].IndexOf("Critical") != -1)
								{
									hit.Crit = true;
									sessionCounters.CritCounter++;
									trackerCounters[iLastBar].CritCounter++;
								}
								if (sarray[9].IndexOf("Flank") != -1)
								{
									hit.CA = true;
									sessionCounters.CACounter++;
									trackerCounters[iLastBar].CACounter++;
								}
								if (sarray[9].IndexOf("Dodge") != -1) hit.Deflect = true;
								hit.Damage = damage;
								hit.DamageBase = damageBase;

								// Example: damage 120 with base 0 becomes base 120 and
								// effectiveness 1.0; damage 150 with base 100 gives 1.5, which is
								// counted as a debuff hit.
								if (hit.Damage > 0 && hit.DamageBase == 0) hit.DamageBase = hit.Damage;
								if (hit.DamageBase > 0) hit.Effectivness = hit.Damage / hit.DamageBase;

								if (hit.Effectivness > 1)
								{ //debuffer hits, include them in average debuff.
									sessionCounters.DebuffSum += hit.Effectivness;
									sessionCounters.DebuffCount++;

									trackerCounters[iLastBar].DebuffSum += hit.Effectivness;
									trackerCounters[iLastBar].DebuffCount++;
								}

								sessionCounters.Damage += hit.Damage;
								sessionCounters.DamageBase += hit.DamageBase;
								sessionCounters.HitCounter++;

								trackerCounters[iLastBar].Damage += hit.Damage;
								trackerCounters[iLastBar].DamageBase += hit.DamageBase;
								trackerCounters[iLastBar].HitCounter++;

								lock (Hits)
								{
									Hits.Enqueue(hit);
									// Trimmed to one entry per pixel column of the graph, dropping
									// the oldest.
									while (Hits.Count > hitTrackerLength)
									{
										Hits.Dequeue();
									}
								}


								freshData = true;
							}
						}
					}

					if (lastDeath != "")
					{
						this.Dispatcher.Invoke(() =>
						{
							bottomText.Text = lastDeath;
						});
					}

					// The hit graph is rebuilt only when this pass added hits.
					if ((Hits != null && Hits.Count > 0) && freshData)
					{
						this.Dispatcher.Invoke(() =>
						{
							ProcGraph.Children.Clear();
							// The floors of 1 and 0.01 keep the scale and the label positive when
							// every hit is 0.
							double maxDamage = 1;
							double maxEff = 0.01;
							double caCount = 0, critCount = 0;
							IEnumerator<Hit> hitsEnumerator = Hits.GetEnumerator();
							while (hitsEnumerator.MoveNext())
							{
								if (hitsEnumerator.Current.Damage > maxDamage) maxDamage = hitsEnumerator.Current.Damage;
								if (hitsEnumerator.Current.Effectivness > maxEff) maxEff = hitsEnumerator.Current.Effectivness;
							}

							int i = 0;
							hitsEnumerator.Reset();
							while (hitsEnumerator.MoveNext())
							{
								Line line = new Line();
								line.Stroke = Brushes.SkyBlue;
								// Example: damage 500 with max 1000 gives 60 - 25 = 35, a line
								// from y 35 to 60. The largest hit reaches y 10, leaving rows 0 to
								// 8 for markers.
								int lDamage = 60 - (int)((hitsEnumerator.Current.Damage / maxDamage) * 50);
								line.X1 = i;
								line.Y1 = lDamage;
								line.X2 = i;
								line.Y2 = 60;
								line.StrokeThickness = 1;
								ProcGraph.Children.Add(line);

								// Marker rows: deflect at 0-2, CA at 3-5 and crit at 6-8.
								if (hitsEnumerator.Current.Crit)
								{
									Line lineCrit = new Line();
									lineCrit.Stroke = Brushes.OrangeRed;
									lineCrit.X1 = i;
									lineCrit.Y1 = 6;
									lineCrit.X2 = i;
									lineCrit.Y2 = 8;
									lineCrit.StrokeThickness = 1;
									ProcGraph.Children.Add(lineCrit);
									critCount++;
								}

								if (hitsEnumerator.Current.CA)
								{
									Line lineCA = new Line();
									lineCA.Stroke = Brushes.Purple;
									lineCA.X1 = i;
									lineCA.Y1 = 3;
									lineCA.X2 = i;
									lineCA.Y2 = 5;
									lineCA.StrokeThickness = 1;
									ProcGraph.Children.Add(lineCA);
									caCount++;
								}

								if (hitsEnumerator.Current.Deflect)
								{
									Line lineD = new Line();
									lineD.Stroke = Brushes.Red;
									lineD.X1 = i;
									lineD.Y1 = 0;
									lineD.X2 = i;
									lineD.Y2 = 2;
									lineD.StrokeThickness = 1;
									ProcGraph.Children.Add(lineD);
								}


								Rectangle rEffPoint = new Rectangle();
								rEffPoint.Stroke = Brushes.Black;
								rEffPoint.StrokeThickness = 1;
								rEffPoint.Width = 1;
								rEffPoint.Height = 1;
								Canvas.SetLeft(rEffPoint, i);
								// Effectiveness 1 sits at y 40, 1.5 at y 20 and 0.5 at y 60.
								Canvas.SetTop(rEffPoint, 40 - (int)((hitsEnumerator.Current.Effectivness - 1) * 40));
								ProcGraph.Children.Add(rEffPoint);

								// Overwritten on each pass, so the label ends showing the newest
								// hit.
								HitTrackerHits.Content = "  " + hitsEnumerator.Current.Damage.ToString("N0") 
															+ "\n  " + (hitsEnumerator.Current.Effectivness*100).ToString("N0") + "%";

								i++;
							}

							HitTrackerMax.Content = "- " + maxDamage.ToString("N0");

							// After the loop, i equals the number of hits drawn, which is the
							// divisor for both rates.
							HitTrackerInfo.Content = "MaxEff " + (maxEff * 100).ToString("N1") + "%"
													+ " CA " + ((caCount / i) * 100).ToString("N1") + "%" 
													+ " Crit " + ((critCount / i) * 100).ToString("N1") + "%";
						});
					}
				}
			

				this.Dispatcher.Invoke(() =>
				{
					heading1.Text = "Session " + sessionTimer.Elapsed.ToString(@"h\:mm\:ss\.F");

					if (sessionCounters.HitCounter > 0)
					{
						string t = "";
						// DPS uses the whole session time, idle time included.
						t += "DPS: " + (sessionCounters.Damage / sessionTimer.Elapsed.TotalSeconds).ToString("N1") + "\n";
						t += "Crit/hits: " + (((double)sessionCounters.CritCounter / sessionCounters.HitCounter) * 100).ToString("N1") + "%\n";
						t += "CA/hits: " + (((double)sessionCounters.CACounter / sessionCounters.HitCounter) * 100).ToString("N1") + "%\n";
						t += "Effectivnes: " + ((sessionCounters.DamageBase > 0 ? sessionCounters.Damage / sessionCounters.DamageBase : 0) * 100).ToString("N1") + "%\n";
						t += "Avg Debuff: " + ((sessionCounters.DebuffCount > 0 ? sessionCounters.DebuffSum / sessionCounters.DebuffCount : 0) * 100).ToString("N1") + "%\n";
						content1.Text = t;
					} else
					{
						content1.Text = "";
					}

				});


				//tracker
				rotateTracker();

				this.Dispatcher.Invoke(() =>
				{
					TrackerGraph.Children.Clear();


					// Sums every bucket to get the totals for the whole window.
					Counters agregateCounter = new Counters();
					clearCounter(ref agregateCounter);
					double maxDamage = 0;
					for (int k = 0; k < trackerCounters.Length; k++)
					{
						if (trackerCounters[k].Damage > maxDamage)
						{
							maxDamage = trackerCounters[k].Damage;
						}
						agregateCounter.CACounter += trackerCounters[k].CACounter;
						agregateCounter.CritCounter += trackerCounters[k].CritCounter;
						agregateCounter.Damage += trackerCounters[k].Damage;
						agregateCounter.HitCounter += trackerCounters[k].HitCounter;
						agregateCounter.DebuffSum += trackerCounters[k].DebuffSum;
						agregateCounter.DebuffCount += trackerCounters[k].DebuffCount;
						agregateCounter.DamageBase += trackerCounters[k].DamageBase;
					}


					if (agregateCounter.HitCounter > 0)
					{
						TrackerInfoRow.Content = "Eff "
							+ ((agregateCounter.DamageBase > 0 ? agregateCounter.Damage / agregateCounter.DamageBase : 0) * 100).ToString("N1") + "%"
							+ " CA " + (((double)agregateCounter.CACounter / agregateCounter.HitCounter) * 100).ToString("N1") + "%"
							+ " Crit " + (((double)agregateCounter.CritCounter / agregateCounter.HitCounter) * 100).ToString("N1") + "%"
							+ " Debuff " + ((agregateCounter.DebuffCount > 0 ? agregateCounter.DebuffSum / agregateCounter.DebuffCount : 0) * 100).ToString("N1") + "%"
							;
					}

					// Divides by the configured window length in seconds, not by the time actually
					// tracked.
					TrackerGraphHeadline.Content = "DPS " + Properties.Settings.Default.trackingWindow.ToString("N0") + " sec: " + (agregateCounter.Damage / Properties.Settings.Default.trackingWindow).ToString("N1");
					TrackerMax.Content = "- " + maxDamage.ToString("N0");

					// The side panel shows the current bucket only.
					Counters lastBar = trackerCounters[trackerCounters.Length - 1];
					if (lastBar.HitCounter > 0)
					{
						TrackerSideInfo.Content = "Eff " + ((lastBar.DamageBase > 0 ? lastBar.Damage / lastBar.DamageBase : 0) * 100).ToString("N1") + "%" 
							+ "\nCA " + (((double)lastBar.CACounter / lastBar.HitCounter) * 100).ToString("N1") + "%"
							+ "\nCrit " + (((double)lastBar.CritCounter / lastBar.HitCounter) * 100).ToString("N1") + "%"
							+ "\nDebuff: " + ((lastBar.DebuffCount > 0 ? lastBar.DebuffSum / lastBar.DebuffCount : 0) * 100).ToString("N1") + "%"; 
					}

					int barWidth = Properties.Settings.Default.trackingGraphBarWidth;
					for (int k = 0; k < trackerCounters.Length; k++)
					{
						int hRect = 0;
						// Example: bucket damage 300 with max 600 gives a height of 25 px, placed
						// at top 35.
						if (maxDamage > 0) hRect = (int)((trackerCounters[k].Damage / maxDamage) * 50);
						int top = 60 - hRect;
						Rectangle r = new Rectangle();
						r.Stroke = Brushes.SkyBlue;
						r.StrokeThickness = 1;
						r.Width = barWidth;
						r.Height = hRect;
						Canvas.SetLeft(r, k * barWidth);
						Canvas.SetTop(r, top);
						TrackerGraph.Children.Add(r);
					}

				});



				// Poll interval between passes.
				Thread.Sleep(100);

			}


			// The stream is closed only when the loop exits after cancellation; the early returns
			// leave it as is.
			if (fileStreamService != null)
			{
				fileStreamService.Close();
			}
		}

		private void ReloadWindowSettings()
		{
			int cWidth = Properties.Settings.Default.trackingGraphBarWidth;
			// Example: window 30, granularity 1 and bar width 5 give 30 × 5 = 150 px, and the
			// window becomes 150 + 150 + 65 = 365.
			int gWidth = (int)Math.Ceiling(Properties.Settings.Default.trackingWindow / Properties.Settings.Default.trackingGranularity) * cWidth;
			Application.Current.MainWindow.Width = gWidth + 150 + 65;
			// One stored hit per pixel of graph width.
			hitTrackerLength = gWidth;
			TrackerGraph.Width = gWidth;
			ProcGraph.Width = gWidth;
			RightSideGrid.Width = gWidth + 65;
			TrackerGraphHeadline.Content = "DPS Tracker " + Properties.Settings.Default.trackingWindow.ToString() + " sec";
		}
				
		private void ClearSessionCounters()
		{
			clearCounter(ref sessionCounters);
			sessionTimer = Stopwatch.StartNew();
		}

		private void clearCounter(ref Counters c) {
			c.CACounter = 0;
			c.CritCounter = 0;
			c.Damage = 0;
			c.HitCounter = 0;
			c.DebuffSum = 0;
			c.DebuffCount = 0;
			c.DamageBase = 0;
		}

		
		private void initTracker()
		{
			// Example: window 30 with granularity 0.7 gives ceil(42.86) = 43 buckets, and
			// granularity is rewritten to 30 / 43, so the buckets exactly span the window.
			int counters = (int)Math.Ceiling(Properties.Settings.Default.trackingWindow / Properties.Settings.Default.trackingGranularity);
			Properties.Settings.Default.trackingGranularity = (double) Properties.Settings.Default.trackingWindow / counters; //100% accuracy in tracking.
			// A new array starts every bucket at zero, and the pivot restarts timing now.
			trackerCounters = new Counters[counters];
			trackerPivot = DateTime.Now;
		}

		private void rotateTracker()
		{
			// Counts the whole buckets that have elapsed. Example: granularity 1 s and 2.5 s
			// elapsed gives 2; the pivot then advances 2 s, keeping the 0.5 s remainder.
			int rotations = (int)Math.Floor((DateTime.Now.Ticks - trackerPivot.Ticks) / (TimeSpan.TicksPerSecond * Properties.Settings.Default.trackingGranularity));

			if (rotations > 0)
			{
				trackerPivot = trackerPivot.AddTicks((long)(rotations * TimeSpan.TicksPerSecond * Properties.Settings.Default.trackingGranularity));
				// A gap longer than the window clears every bucket.
				if (rotations > trackerCounters.Length) rotations = trackerCounters.Length;
				// Shifts the buckets left by the rotation count, which drops the oldest; the loop
				// below zeroes the freed trailing slots.
				for (int k = 0; k < trackerCounters.Length - rotations; k++)
				{
					trackerCounters[k] = trackerCounters[k + rotations];
				}
				for (int k = trackerCounters.Length - rotations; k < trackerCounters.Length; k++)
				{
					clearCounter(ref trackerCounters[k]);
				}
			}
		}

		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton == MouseButton.Left)
				this.DragMove();
		}

		/// <summary>
		/// Updates the stored position in memory only; it is written to disk when Save runs on
		/// close or apply.
		/// </summary>
		private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Properties.Settings.Default.windowLeft = this.mainWindow.Left;
			Properties.Settings.Default.windowTop = this.mainWindow.Top;
		}

		private void MenuItem_Click_Clear_Session(object sender, RoutedEventArgs e)
		{
			ClearSessionCounters();
		}

		/// <summary>
		/// Replaces the bucket array; the labels clear now, and the graph clears on the next pass.
		/// </summary>
		private void MenuItem_Click_Clear_DPST(object sender, RoutedEventArgs e)
		{
			initTracker();
			TrackerSideInfo.Content = "";
			TrackerInfoRow.Content = "";
		}

		private void MenuItem_Click_Clear_Hits(object sender, RoutedEventArgs e)
		{
			// Locked because the reader task enqueues into the same queue.
			lock (Hits) Hits.Clear();
			HitTrackerHits.Content = "";
			HitTrackerInfo.Content = "";
			HitTrackerMax.Content = "-";
		}

		private void MenuItem_Click_Clear_All(object sender, RoutedEventArgs e)
		{
			MenuItem_Click_Clear_Session(sender, e);
			MenuItem_Click_Clear_DPST(sender, e);
			MenuItem_Click_Clear_Hits(sender, e);
		}

		private void MenuItem_Click_Close(object sender, RoutedEventArgs e)
		{
			// Stops the reader before shutdown so it does not invoke into a closing dispatcher.
			cTokenSource.Cancel();
			Application.Current.Shutdown();
		}

		private void MainWindow_Closed(object sender, EventArgs e)
		{
			cTokenSource.Cancel();
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// The loop stays stopped while settings are open; closing the settings window calls
		/// ApplySettings, which restarts it.
		/// </summary>
		private void MenuItem_Click_Settings(object sender, RoutedEventArgs e)
		{
			cTokenSource.Cancel();
			WindowSettings settings = new WindowSettings();
			settings.Closed += ApplySettings;
			settings.Show();
		}

		/// <summary>
		/// ApplySettings runs whatever the dialog result is, because the loop was already cancelled
		/// and needs restarting.
		/// </summary>
		private void MenuItem_Click_CharName(object sender, RoutedEventArgs e)
		{
			cTokenSource.Cancel();
			WindowCharDialog dialog = new WindowCharDialog(Properties.Settings.Default.charNameFull);
			dialog.Owner = this;
			if (dialog.ShowDialog() == true)
			{
				Properties.Settings.Default.charNameFull = dialog.Answer;
			}
			ApplySettings(sender, e);
		}

		/// <summary>
		/// initTracker runs before ReloadWindowSettings because it rewrites the granularity that
		/// sizing reads.
		/// </summary>
		public void ApplySettings(object sender, EventArgs e)
		{
			Properties.Settings.Default.Save();
			
			initTracker();
			ReloadWindowSettings();

			StartMainLoop();
		}


	}


}
