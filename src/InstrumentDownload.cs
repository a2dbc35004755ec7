/*
 * Borderless top-most pop-up that follows per-exchange instrument downloads reported by an
 * InstrumentDownloadHelper: pending exchanges go in one list, finished ones in another, with an
 * overall progress bar underneath. Helper callbacks touch no controls; they append to the locked
 * _updates queue and start the timer. UpdateData drains that queue on the UI thread, moves items
 * between the lists, recomputes progress and arms the show or hide countdowns. Each 250 ms tick
 * runs UpdateData and then the show and hide steps, which reveal the form after a short delay
 * while progress is below maximum and fade it out once progress reaches maximum. The title bar's
 * expand state decides whether the lists are visible and how tall the form is, and the form is
 * placed at the bottom-right of the working area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CALRIRIX.Business;
using CALRIRIX.CommonControls;
using CALRIRIX.CommonControls.Utils;
using CALRIRIX.GeneralFunctionLibrary.Logger;
using CALRIRIX.GeneralFunctionLibrary.Translator;
using L2DotNetLauncher.Properties;

// ReSharper disable once InconsistentNaming
namespace L2DotNetLauncher
{
// ReSharper disable once InconsistentNaming
    public class InstrumentDownload : Form
    {
        /// <summary>
        /// Delays are counted in timer ticks, so at 250 ms per tick HIDE_DELAY waits about 2.5 s
        /// and SHOW_DELAY about 1.25 s once armed.
        /// </summary>
        private const int HIDE_DELAY = 10;
        private const int INTERVAL = 250;
        private const int SHOW_DELAY = 5;
        /// <summary>
        /// The fade-out removes one fifth of the original opacity per tick, so a full fade takes
        /// about five ticks.
        /// </summary>
        private const double SHOWHIDE_STEPS = 5.0;

        /// <summary>
        /// Captured after InitializeComponent; the show step restores this value and the fade-out
        /// sizes its steps from it.
        /// </summary>
        private readonly double _originalOpacity;
        /// <summary>
        /// Set when a countdown reaches zero; ShowingDialog clears _bHiding and HidingDialog clears
        /// _bShowing, so a show cancels a pending fade and the reverse.
        /// </summary>
        private bool _bHiding;
        private bool _bShowing;
        private bool _disposed;
        private InstrumentDownloadHelper _helper;
        /// <summary>
        /// Countdowns in ticks where zero means idle; TimerUpdate only arms one when it is at or
        /// below zero, so an armed countdown is not restarted each tick.
        /// </summary>
        private int _hideTimer;
        private int _showTimer;
        /// <summary>
        /// Pairs of exchange code and request state, filled by helper callbacks and
        /// InitialiseDownload and drained by UpdateData; every access locks on this list.
        /// </summary>
        private List<KeyValuePair<string, InstrumentDefinitionRequest>> _updates = new List<KeyValuePair<string, InstrumentDefinitionRequest>>();
        /// <summary>
        /// Used as sets of codes already shown, so AddItem adds each exchange code at most once per
        /// list.
        /// </summary>
        private Dictionary<string, int> _instrumentListCompleteItemSet = new Dictionary<string,int>();
        private Dictionary<string, int> _instrumentListRequiredItemSet = new Dictionary<string, int>();
        private ExchangeDefinition_Handler _exchangeHandler = new ExchangeDefinition_Handler();
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and OnTimerTick may touch controls
        /// directly.
        /// </summary>
        private Timer _timer = new Timer();
        private ListView InstrumentListRequired;
        private SectionControl TitleBar;
        private ProgressBar DownloadProgress;
        private ImageList imageList1;
        private ColumnHeader Exchange;
        private ListView InstrumentListComplete;
        private ColumnHeader columnHeader1;
        private IContainer components = null;

        /// <summary>
        /// Helper events are wired before the helper's current info is queued. Reading Handle
        /// forces handle creation, which raises HandleCreated and posts an UpdateData, while the
        /// form stays hidden until the show countdown runs.
        /// </summary>
        public InstrumentDownload()
        {
            InitializeComponent();

            //Hide the window to start with.
            Hide();

            _timer.Tick += OnTimerTick;
            //we want this to be fairly quick, for smooth animations
            _timer.Interval = INTERVAL;
            _helper = new InstrumentDownloadHelper();
            _helper.InstrumentDownloadEvent += HelperInstrumentDownloadEvent;
            _helper.ExchangeDownloadComplete += HelperExchangeDownloadComplete;
            _helper.OnDownloadComplete += HelperOnDownloadComplete;
            
            HandleCreated += InstrumentDownloadHandleCreated;
            Logger.Log(LogLevel.INFO, "InstrumentDownloadForm - Creating");

            //setup our details
            DownloadProgress.Value = 0;
            // The handle does not exist yet, so InitialiseDownload only queues here; the
            // HandleCreated handler posts the first UpdateData.
            InitialiseDownload(_helper.GetInfo());

            _originalOpacity = Opacity;

            // Force creation of the window handle before the form is shown.
            var tempHandle = Handle;

            Hide();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            PerformTranslations();
        }

        /// <summary>
        /// BeginInvoke posts UpdateData to the message loop, so entries queued before the handle
        /// existed are processed.
        /// </summary>
        private void InstrumentDownloadHandleCreated(object sender, EventArgs e)
        {
            BeginInvoke(new MethodInvoker(UpdateData));
        }

        /// <summary>
        /// Requeues the helper's full info; InitialiseDownload ignores input until _exchangeHandler
        /// reports DownloadComplete, so this call picks up what was skipped earlier.
        /// </summary>
        private void HelperExchangeDownloadComplete()
        {
            InitialiseDownload(_helper.GetInfo());
        }

        private void HelperOnDownloadComplete()
        {
            // Runs on the UI thread. Only when no exchange is still pending does it force the bar
            // to full and call StartTimer, which itself does nothing unless updates are queued.
            BeginInvoke(new MethodInvoker(() =>
            {
                if (InstrumentListRequired.Items.Count == 0)
                {
                    //Ensure Progress is at 100%
                    DownloadProgress.Value = DownloadProgress.Maximum;
                    //Start countdown to hide
                    StartTimer();
                }
            }));
        }

        private void InitialiseDownload(Dictionary<string, InstrumentDefinitionRequest> dictionary)
        {
            // Empty input and anything that arrives before the exchange definitions are loaded are
            // dropped rather than queued.
            if (dictionary.Count == 0 || !_exchangeHandler.DownloadComplete) return;
            Logger.Log(LogLevel.INFO, "InstrumentDownloadForm - Beginning Download");
            lock (_updates)
            {
                _updates.AddRange(dictionary);
            }

            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(UpdateData));
            }
        }

        /// <summary>
        /// Synchronous Invoke that returns null, and logs at debug level, when the form has already
        /// been disposed.
        /// </summary>
        private object SafeInvoke(Delegate dlg, params object[] args)
        {
            try
            {
                return Invoke(dlg, args);
            }
            catch (ObjectDisposedException e)
            {
                if (Logger.IsDebugEnabled()) Logger.LogDebug("InstrumentDownload component disposed"+e);
                return null;
            }
        }

        private void StartTimer()
        {
            // Starts only if updates are waiting and the timer is not running. Off the UI thread,
            // with a handle, the start is marshalled through SafeInvoke so it happens on the UI
            // thread.
            int count;
            lock (_updates)
            {
                count = _updates.Count;
            }

            if (count > 0 && !_timer.Enabled)
            {
                if (IsHandleCreated && InvokeRequired)
                {
                    SafeInvoke(new MethodInvoker(() => _timer.Start()));
                }
                else
                {
                    _timer.Start();
                }
            }
        }

        /// <summary>
        /// Each pending item adds its Tag (the request state as int) and each completed item adds
        /// 30, over 30 per item in both lists. For example, two pending tags of 10 and three
        /// completed give (20 + 90) / 150 = 0.73, so the bar shows 73. A total of zero leaves the
        /// bar unchanged.
        /// </summary>
        private void UpdateProgressBar()
        {
            if (!_exchangeHandler.DownloadComplete) return;
            var val = 0;
            foreach (ListViewItem item in InstrumentListRequired.Items)
            {
                if (item.Tag != null)
                {
                    val += (int) item.Tag;
                }
            }

            val += InstrumentListComplete.Items.Count*30;
            // Once the helper reports completion the bar is forced to maximum, whatever the lists
            // hold.
            if (_helper.DownloadComplete)
            {
                DownloadProgress.Value = DownloadProgress.Maximum;
                return;
            }

            if (val > 0)
            {
                var calc = (double) val/((InstrumentListRequired.Items.Count + InstrumentListComplete.Items.Count)*30);
                DownloadProgress.Value = (int) (calc*100);
            }
        }

        /// <summary>
        /// AddItem runs first so a COMPLETE state lands in the completed list, then the same key
        /// leaves the pending list. The code stays in _instrumentListRequiredItemSet, so a later
        /// pending update for it adds nothing.
        /// </summary>
        private void UpdateItem(string exchangeCode, InstrumentDefinitionRequest instrumentDefinitionRequest)
        {
            AddItem(exchangeCode, instrumentDefinitionRequest);
            if (instrumentDefinitionRequest == InstrumentDefinitionRequest.COMPLETE)
            {
                if (InstrumentListRequired.Items.ContainsKey(exchangeCode))
                {
                    InstrumentListRequired.Items.Remove(InstrumentListRequired.Items[exchangeCode]);
                    if (InstrumentListRequired.Items.Count > 0) InstrumentListRequired.EnsureVisible(InstrumentListRequired.Items.Count - 1);
                }
            }
        }

        /// <summary>
        /// While hidden, progress below maximum arms the show delay and a full bar stops the timer.
        /// While visible, progress below maximum cancels the hide delay and a full bar arms it.
        /// </summary>
        private void TimerUpdate()
        {
            if (!Visible)
            {
                //Any Changes that require Showing
                if (DownloadProgress.Value < DownloadProgress.Maximum)
                {
                    if (_showTimer <= 0)
                    {
                        _showTimer = SHOW_DELAY;
                    }
                }
                else
                {
                    _showTimer = 0;
                    if (_timer.Enabled)
                    {
                        _timer.Stop();
                    }
                }
            }
            else
            {
                //Any Changes that require Hiding
                if (DownloadProgress.Value < DownloadProgress.Maximum)
                {
                    _hideTimer = 0;
                }
                else
                {
                    if (_hideTimer <= 0)
                    {
                        _hideTimer = HIDE_DELAY;
                    }
                }
            }
        }

        /// <summary>
        /// The _disposed flag makes repeat calls no-ops. Timer and helper handlers are detached
        /// before each object is disposed and its field nulled.
        /// </summary>
        private void DisposeComponents()
        {
            //Just to ensure the Dispose ignores any subsequent calls
            if (!_disposed)
            {
                _disposed = true;

                if (_timer != null)
                {
                    _timer.Tick -= OnTimerTick;
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
                }

                if (_helper != null)
                {
                    _helper.InstrumentDownloadEvent -= HelperInstrumentDownloadEvent;
                    _helper.ExchangeDownloadComplete -= HelperExchangeDownloadComplete;
                    _helper.OnDownloadComplete -= HelperOnDownloadComplete;
                    _helper.Dispose();
                    _helper = null;
                }

                if(_exchangeHandler != null)
                {
                    _exchangeHandler.Dispose();
                    _exchangeHandler = null;
                }

                lock (_updates)
                {
                    _updates.Clear();
                    _updates = null;
                }

                _instrumentListCompleteItemSet.Clear();
                _instrumentListCompleteItemSet = null;

                _instrumentListRequiredItemSet.Clear();
                _instrumentListRequiredItemSet = null;

                DisposeHelper.DisposeControls(Controls);
            }
        }

        /// <summary>
        /// Only queues under the lock and starts the timer; control changes wait for UpdateData on
        /// the UI thread.
        /// </summary>
        private void HelperInstrumentDownloadEvent(string exchangeCode, InstrumentDefinitionRequest instrumentDefinitionRequest)
        {
            lock (_updates)
            {
                _updates.Add(new KeyValuePair<string, InstrumentDefinitionRequest>(exchangeCode, instrumentDefinitionRequest));
            }

            StartTimer();
        }

        /// <summary>
        /// Copies and clears the queue inside the lock, then applies the copy outside it so
        /// callbacks are not blocked while controls update. It is reached through BeginInvoke or
        /// the timer tick.
        /// </summary>
        private void UpdateData()
        {
            List<KeyValuePair<string, InstrumentDefinitionRequest>> updates;
            lock (_updates)
            {
                updates = new List<KeyValuePair<string, InstrumentDefinitionRequest>>(_updates);
                _updates.Clear();
            }

            foreach (var update in updates)
            {
                UpdateItem(update.Key, update.Value);
            }

            UpdateProgressBar();
            InstrumentListRequired.Update();
            InstrumentListComplete.Update();
            TimerUpdate();
        }

        /// <summary>
        /// Returns false if the code is already in the target list. Items are keyed by exchange
        /// code and labelled "DisplayName(code)" when the handler knows the exchange, otherwise
        /// just the code. Image 1 marks completed items and image 0 pending ones, and pending items
        /// keep their state in Tag for UpdateProgressBar.
        /// </summary>
        private bool AddItem(string exchangeCode, InstrumentDefinitionRequest instrumentDefinitionRequest)
        {
            ExchangeDefinition exchangeDefinition;
            
            if (instrumentDefinitionRequest == InstrumentDefinitionRequest.COMPLETE)
            {
                if(_instrumentListCompleteItemSet.ContainsKey(exchangeCode))
                {
                    return false;
                }
                _instrumentListCompleteItemSet.Add(exchangeCode, 0);
                exchangeDefinition = _exchangeHandler.GetExchange(exchangeCode);
                InstrumentListComplete.Items.Add(exchangeCode, (exchangeDefinition != null ?
                    exchangeDefinition.DisplayName + "(" + exchangeCode + ")" : exchangeCode), 1);
                InstrumentListComplete.EnsureVisible(InstrumentListComplete.Items.Count - 1);
            }
            else
            {
                if(_instrumentListRequiredItemSet.ContainsKey(exchangeCode))
                {
                    return false;
                }
                _instrumentListRequiredItemSet.Add(exchangeCode, 0);
                exchangeDefinition = _exchangeHandler.GetExchange(exchangeCode);
                ListViewItem item = InstrumentListRequired.Items.Add(exchangeCode, (exchangeDefinition != null ?
                    exchangeDefinition.DisplayName + "(" + exchangeCode + ")" : exchangeCode), 0);
                item.Tag = instrumentDefinitionRequest;
                InstrumentListRequired.EnsureVisible(InstrumentListRequired.Items.Count - 1);
            }
            return true;
        }

        /// <summary>
        /// Draws a one-pixel frame in the title bar's border colour from y = -1, which puts the top
        /// edge outside the form.
        /// </summary>
        private void InstrumentDownloadPaint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            using (var pen = new Pen(TitleBar.BorderColor))
            {
                g.DrawRectangle(pen, 0, -1, Width - 1, Height);
            }
        }

        private void TitleBarExpansionChanged(object sender, SectionClickedEventArgs e)
        {
            if (TitleBar.ExpandState == SectionControl.State.Expanded)
            {
                ExpandDialog();
            }
            else
            {
                ContractDialog();
            }
        }

        private void InstrumentDownloadLoad(object sender, EventArgs e)
        {
            //Need to check if updates exist at this stage or for double check.
            var updatesExist = false;
            lock (_updates)
            {
                updatesExist = _updates.Count > 0;
            }
            if (updatesExist)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// The bar sits 8 px under the completed list and the form ends 8 px below the bar. With
        /// the designer layout the list bottom of 230 gives a bar top of 238 and a form height of
        /// 262.
        /// </summary>
        protected void ExpandDialog()
        {
            SuspendLayout();
            InstrumentListRequired.Show();
            InstrumentListComplete.Show();
            DownloadProgress.Top = InstrumentListComplete.Bottom + 8;
            Height = DownloadProgress.Bottom + 8;
            Top = SystemInformation.WorkingArea.Bottom - Height;
            Left = SystemInformation.WorkingArea.Right - Width;
            Invalidate();
            ResumeLayout();
        }

        /// <summary>
        /// With the lists hidden the bar sits 8 px under the 22 px title bar: top 30, bottom 46,
        /// form height 54.
        /// </summary>
        private void ContractDialog()
        {
            SuspendLayout();
            InstrumentListRequired.Hide();
            InstrumentListComplete.Hide();
            DownloadProgress.Top = TitleBar.Height + 8;
            Height = DownloadProgress.Bottom + 8;
            Top = SystemInformation.WorkingArea.Bottom - Height;
            Left = SystemInformation.WorkingArea.Right - Width;
            Invalidate();
            ResumeLayout();
        }

        /// <summary>
        /// Shows at zero opacity so ShowingDialog can set the original opacity afterwards, and
        /// replaces the title image with a 16x16 bitmap of the launcher icon, disposing the old
        /// bitmap first.
        /// </summary>
        private void PrivateShowDialog()
        {
            Opacity = 0;
            base.Show();

            var launcherIcon = new Icon(Resources.L2ApplicationIcon, 16, 16);
            if (TitleBar != null)
            {
                if (TitleBar.TitleImage != null)
                {
                    TitleBar.TitleImage.Dispose();
                    TitleBar.TitleImage = null;
                }
                TitleBar.TitleImage = launcherIcon.ToBitmap();
            }
            launcherIcon.Dispose();
            // Lays the dialog out to match the title bar's state, as TitleBarExpansionChanged does.
            if (TitleBar.ExpandState == SectionControl.State.Expanded)
            {
                ExpandDialog();
            }
            else
            {
                ContractDialog();
            }
        }

        /// <summary>
        /// Counts the show delay down once per tick. When it reaches zero the form is shown and, in
        /// the same call, set straight back to the original opacity, so showing is not faded.
        /// Returns true only on that tick.
        /// </summary>
        private bool ShowingDialog()
        {
            if (_showTimer > 0)
            {
                _showTimer--;
                if (_showTimer == 0)
                {
                    PrivateShowDialog();

                    _bShowing = true;
                    _bHiding = false;
                }
            }

            if (_bShowing)
            {
                Opacity = _originalOpacity;
                _bShowing = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// After the hide delay runs out, each tick lowers opacity by a fifth of the original; from
        /// 1.0 it steps 0.8, 0.6, 0.4, 0.2, 0. At zero or below the timer stops and the form hides.
        /// </summary>
        private bool HidingDialog()
        {

            if (_hideTimer > 0)
            {
                _hideTimer--;

                if (_hideTimer == 0)
                {
                    _bHiding = true;
                    _bShowing = false;
                }
            }

            if (_bHiding)
            {
                if (Opacity > 0)
                {
                    Opacity -= _originalOpacity/SHOWHIDE_STEPS;
                }

                if (Opacity <= 0)
                {
                    Logger.Log(LogLevel.INFO, "InstrumentDownloadForm - Hiding");
                    Opacity = 0;
                    _bHiding = false;
                    // After this, ticks resume only when StartTimer finds new queued updates.
                    _timer.Stop();
                    Hide();

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// UpdateData runs first so the countdowns are armed from fresh progress before the show
        /// and hide steps consume them.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {

            UpdateData();

            //First check to see if we need to show the dialog
            ShowingDialog();

            //Check to see if we need to hide the dialog
            HidingDialog();
        }

        private void PerformTranslations()
        {
            Text = TitleBar.Title =
                Translator.Instance.GetWord("Misc_DownloadingInstruments");
        }

        /// <summary>
        /// When disposing, designer components are released first, then DisposeComponents tears
        /// down this form's own resources, then the base Form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                DisposeComponents();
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
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof (InstrumentDownload));
            InstrumentListRequired = new ListView();
            Exchange = new ColumnHeader(0);
            imageList1 = new ImageList(components);
            DownloadProgress = new ProgressBar();
            TitleBar = new SectionControl();
            InstrumentListComplete = new ListView();
            columnHeader1 = new ColumnHeader(0);
            SuspendLayout();
            // 
            // InstrumentListRequired
            // 
            InstrumentListRequired.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            InstrumentListRequired.AutoArrange = false;
            InstrumentListRequired.BorderStyle = BorderStyle.None;
            InstrumentListRequired.Columns.AddRange(new[]
            {
                Exchange
            });
            InstrumentListRequired.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            InstrumentListRequired.ForeColor = Color.Black;
            InstrumentListRequired.FullRowSelect = true;
            InstrumentListRequired.HeaderStyle = ColumnHeaderStyle.None;
            InstrumentListRequired.Location = new Point(8, 30);
            InstrumentListRequired.Margin = new Padding(0);
            InstrumentListRequired.MultiSelect = false;
            InstrumentListRequired.Name = "InstrumentListRequired";
            InstrumentListRequired.ShowGroups = false;
            InstrumentListRequired.Size = new Size(284, 37);
            InstrumentListRequired.SmallImageList = imageList1;
            InstrumentListRequired.TabIndex = 0;
            InstrumentListRequired.TileSize = new Size(168, 16);
            InstrumentListRequired.UseCompatibleStateImageBehavior = false;
            InstrumentListRequired.View = View.Details;
            // 
            // Exchange
            // 
            Exchange.Width = 200;
            // 
            // imageList1
            // 
            imageList1.ImageStream = ((ImageListStreamer) (resources.GetObject("imageList1.ImageStream")));
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "Closed with Edits.png");
            imageList1.Images.SetKeyName(1, "Market Open.png");
            // 
            // DownloadProgress
            // 
            DownloadProgress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DownloadProgress.BackColor = Color.Black;
            DownloadProgress.Location = new Point(8, 238);
            DownloadProgress.Name = "DownloadProgress";
            DownloadProgress.Size = new Size(284, 16);
            DownloadProgress.Step = 1;
            DownloadProgress.Style = ProgressBarStyle.Continuous;
            DownloadProgress.TabIndex = 4;
            DownloadProgress.Value = 0;
            // 
            // TitleBar
            // 
            TitleBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TitleBar.BackColor = Color.Black;
            TitleBar.BorderColor = Color.Gray;
            TitleBar.BordersToPaint = BaseControl.EBorders.LEFT_RIGHT_BOTTOM;
            TitleBar.BorderThickness = 1U;
            TitleBar.ColourOfBottomHalf = Color.FromArgb(34, 34, 34);
            TitleBar.ColourOfTopHalfBottomGradient = Color.FromArgb(78, 78, 78);
            TitleBar.ColourOfTopHalfTopGradient = Color.FromArgb(34, 34, 34);
            TitleBar.ExpandState = SectionControl.State.Expanded;
            TitleBar.ExpansionAllowed = true;
            TitleBar.Font = new Font("Arial", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            TitleBar.ForeColor = Color.White;
            TitleBar.HighlightEnabled = true;
            TitleBar.Location = new Point(0, 0);
            TitleBar.Margin = new Padding(0);
            TitleBar.Name = "TitleBar";
            TitleBar.ShowArrow = false;
            TitleBar.Size = new Size(300, 22);
            TitleBar.SpecificBordersToPaint = BaseControl.EBordersSpecific.All;
            TitleBar.TabIndex = 3;
            TitleBar.Title = "Downloading Instruments...";
            TitleBar.TitleCenter = "";
            TitleBar.TitleCenterColor = Color.White;
            TitleBar.TitleColour = Color.White;
            TitleBar.TitleFont = new Font("Arial", 8.75F, FontStyle.Bold);
            TitleBar.TitleImage = null;
            TitleBar.TitleImagePlacement = SectionControl.ETitleImagePlacement.NEXT_TO_TITLE;
            TitleBar.ExpansionChanged += TitleBarExpansionChanged;
            // 
            // InstrumentListComplete
            // 
            InstrumentListComplete.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            InstrumentListComplete.AutoArrange = false;
            InstrumentListComplete.BorderStyle = BorderStyle.None;
            InstrumentListComplete.Columns.AddRange(new[]
            {
                columnHeader1
            });
            InstrumentListComplete.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            InstrumentListComplete.ForeColor = Color.Black;
            InstrumentListComplete.FullRowSelect = true;
            InstrumentListComplete.HeaderStyle = ColumnHeaderStyle.None;
            InstrumentListComplete.Location = new Point(8, 67);
            InstrumentListComplete.Margin = new Padding(0);
            InstrumentListComplete.MultiSelect = false;
            InstrumentListComplete.Name = "InstrumentListComplete";
            InstrumentListComplete.ShowGroups = false;
            InstrumentListComplete.Size = new Size(284, 163);
            InstrumentListComplete.SmallImageList = imageList1;
            InstrumentListComplete.TabIndex = 5;
            InstrumentListComplete.TileSize = new Size(168, 16);
            InstrumentListComplete.UseCompatibleStateImageBehavior = false;
            InstrumentListComplete.View = View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Width = 200;
            // 
            // InstrumentDownload
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            ClientSize = new Size(300, 262);
            Controls.Add(InstrumentListComplete);
            Controls.Add(DownloadProgress);
            Controls.Add(TitleBar);
            Controls.Add(InstrumentListRequired);
            ForeColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InstrumentDownload";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Downloading Instruments...";
            TopMost = true;
            Load += InstrumentDownloadLoad;
            Paint += InstrumentDownloadPaint;
            ResumeLayout(false);
        }
        #endregion
    }
}
