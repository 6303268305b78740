using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Dk.Zentevia.Tax.R75.Model;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Indeks.ViewModels
{
    /// <summary>
    /// Base of every tree node. Builds child view models from the model element and raises change
    /// notifications for the display properties derived from it.
    /// </summary>
    internal abstract class BaseIndholdViewModel : INotifyPropertyChanged, IAcceptVisit<IViewModelVisitor>
    {
        /// <summary>
        /// Shared by all nodes. When true, the red and yellow flags follow RawCertainty instead of
        /// Certainty.
        /// </summary>
        public static bool ShowAllFlagsGlobal;
        /// <summary>
        /// Set by IndholdViewModel.Valgt while a check passes down to children, so that
        /// SekvensViewModel does not select each child it checks.
        /// </summary>
        protected static bool DisableSelectOnCheckedGlobal;
        private readonly IndholdElement _indhold;
        private readonly List<BaseIndholdViewModel> _indeks = new List<BaseIndholdViewModel>();
        private bool _expanded;
        private bool _selected;
        private BaseIndholdViewModel _parent;

        public abstract void Accept(IViewModelVisitor visitor);

        internal BaseIndholdViewModel Parent
        {
            get { return _parent; }
        }

        private void SetParent(BaseIndholdViewModel newParent)
        {
            _parent = newParent;
        }

        /// <summary>
        /// Used directly by the root node with a null parent. Such a node has no element, so
        /// members that read _indhold throw NullReferenceException on it.
        /// </summary>
        protected BaseIndholdViewModel(BaseIndholdViewModel parent)
            : this()
        {
            SetParent(parent);
            _selected = false;
        }

        /// <summary>
        /// Replaces any Notifier the element already had and builds the whole subtree at once,
        /// because each child constructor populates its own children.
        /// </summary>
        protected BaseIndholdViewModel(BaseIndholdViewModel parent, IndholdElement indhold)
            : this(parent)
        {
            _indhold = indhold;
            _indhold.Notifier = new Notifier<IndholdElement.ChangeIn>(ListenOnIndhold);
            PopulateIndeks(_indhold.IndholdElements);
        }

        /// <summary>
        /// The subclass reacts first, because SekvensViewModel may change Valgt here. Display
        /// properties are refreshed afterwards.
        /// </summary>
        private void ListenOnIndhold(IndholdElement.ChangeIn changeIn)
        {
            DoListenOnIndhold(changeIn);
            ReadActiveStateChanged();
        }

        protected virtual void DoListenOnIndhold(IndholdElement.ChangeIn changeIn)
        {   
        }

        protected BaseIndholdViewModel()
        {
        }

        internal IndholdElement Indhold
        {
            get { return _indhold; }
        }

        public string Name
        {
            get { return _indhold.Tekst; }
        }

        public List<BaseIndholdViewModel> Indeks
        {
            get { return _indeks; }
            set { } // needed for binding to work properly, i assume
        }

        /// <summary>
        /// A null result can only come from an IndholdViewModel in mixed state. Any other subtype
        /// throws.
        /// </summary>
        private static bool? ResolveValgtConsideringNullable(BaseIndholdViewModel viewModel)
        {
            var asIndholdViewModel = viewModel as IndholdViewModel;
            if (asIndholdViewModel != null) return asIndholdViewModel.Valgt;
            var asSekvensViewModel = viewModel as SekvensViewModel;
            if (asSekvensViewModel != null) return asSekvensViewModel.Valgt;

            throw new InvalidOperationException("should be instance of either  IndholdViewModel or SekvensViewModel");
        }

        private static bool HasSameStateAs(BaseIndholdViewModel viewModel, bool state)
        {   // IndholdViewModel or SekvensViewModel
            var asIndholdViewModel = viewModel as IndholdViewModel;
            if (asIndholdViewModel != null) return asIndholdViewModel.Valgt == state;
            var asSekvensViewModel = viewModel as SekvensViewModel;
            if (asSekvensViewModel != null) return asSekvensViewModel.Valgt == state;
            throw new InvalidOperationException("BaseIndholdViewModel unexpected subclass GetType");
        }

        internal bool IsAllSameState()
        {
            bool dummy;
            return IsAllSameState(out dummy);
        }

        /// <summary>
        /// Compares direct children only. No children gives true with state true. If the first
        /// child is in mixed state the result is false. Example: children true, true gives true
        /// with state true; children true, null gives false.
        /// </summary>
        internal bool IsAllSameState(out bool currentstate)
        {
            currentstate = false;
            if (Indeks.Count == 0)
            {
                currentstate = true;
                return true;
            }
            bool? valgt = ResolveValgtConsideringNullable(Indeks[0]);
            if (valgt == null) return false; // cannot say nothing about entries under indhold
            currentstate = valgt.Value;
            return IsAllSameStateRecursive(currentstate);
        }

        private bool IsAllSameStateRecursive(bool state)
        {
            return Indeks.All(baseIndholdViewModel => HasSameStateAs(baseIndholdViewModel, state));
        }

        public bool Expanded
        {
            get { return _expanded; }
            set
            {   
                if (_expanded != value)
                {
                    _expanded = value;
                    OnPropertyChanged("Expanded");
                }
            }
        }

        public virtual bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {

                    _selected = value;
                    OnPropertyChanged("Selected");
                }                
            }
        }

        public bool CanDeactivate
        {
            get { return _indhold.CanDeactivate; }
        }

        public bool CustomerDeactivated
        {
            get { return _indhold.CustomerDeactivated; }
        }

        public bool UserDeactivated
        {
            get { return _indhold.UserDeactivated; }
        }

        public bool Enabled
        {
            get
            {
                return !_indhold.Deactivated;
            }
        }

        /// <summary>
        /// Brushes are created per node, not shared.
        /// </summary>
        private readonly Brush _inactiveColor = new SolidColorBrush(Colors.Gray);
        private readonly Brush _normalColor = new SolidColorBrush(Colors.Black);

        public System.Windows.FontWeight FontWeight
        {
            get
            {
                // Deactivated and DontMap nodes are never bold, even when unread.
                if (_indhold.Deactivated || _indhold.DontMap) return System.Windows.FontWeights.Normal;
                if (_indhold.Unread) return System.Windows.FontWeights.Bold;                
                return System.Windows.FontWeights.Normal;
            }
        }

        public System.Windows.Media.Brush FontColor
        {
            get
            {
                if (_indhold.Deactivated)
                    return _inactiveColor;
                return _normalColor;                
            }
        }

        public bool Unread
        {
            get
            {
                return !_indhold.Deactivated && _indhold.Unread;
            }
        }

        public string UnreadCount
        {
            get
            {
                if (_indhold.Deactivated || _indhold.DontMap)
                    return "";
                // UnreadCount 3 gives " (3)". Zero or less shows nothing.
                if (_indhold.UnreadCount > 0) return " (" + _indhold.UnreadCount + ")";
                return "";
            }
        }

        
        /// <summary>
        /// Certainty -1 shows the red flag and 1 shows the yellow flag. Any other value shows
        /// neither.
        /// </summary>
        public System.Windows.Visibility RedFlagVisibility
        {
            get
            {   
                if (ShowAllFlagsGlobal)
                {
                    if (_indhold.RawCertainty == -1)
                        return System.Windows.Visibility.Visible;    
                }
                else if (_indhold.Certainty == -1)
                    return System.Windows.Visibility.Visible;
                return System.Windows.Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility YellowFlagVisibility
        {
            get
            {
                if (ShowAllFlagsGlobal)
                {
                    if (_indhold.RawCertainty == 1)
                        return System.Windows.Visibility.Visible;
                }
                else if (_indhold.Certainty == 1)
                    return System.Windows.Visibility.Visible;
                return System.Windows.Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility CheckBoxVisibility
        {
            get
            {
                if (_indhold.DontMap)
                    return System.Windows.Visibility.Collapsed;
                return System.Windows.Visibility.Visible;
            }
        }

        internal bool IsStamdataView
        {
            get { return _indhold is StamdataIndholdElement; }
        }

        internal bool IsSekvensView
        {
            get { return _indhold is SekvensIndholdElement; }
        }

        internal bool IsGruppeView
        {
            get { return _indhold is GruppeIndholdElement || _indhold is R75Document; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnIndholdChanged(object sender, EventArgs e)
        {
            ReadActiveStateChanged();
        }

        /// <summary>
        /// Sequence elements get a SekvensViewModel and all other elements an IndholdViewModel, in
        /// the order of the list. Clearing first means a second call replaces the children.
        /// </summary>
        protected void PopulateIndeks(List<IndholdElement> elementer)
        {
            _indeks.Clear();
            foreach (var element in elementer)
            {
                var asSekvens = element as SekvensIndholdElement;
                if (asSekvens != null)
                {
                    _indeks.Add(new SekvensViewModel(this, asSekvens));
                }
                else
                {
                    _indeks.Add(new IndholdViewModel(this, element));
                }
            }
        }

        protected void OnPropertyChanged(string name)
        {            
            // Copying to a local keeps an unsubscribe between the check and the call from leaving
            // a null handler.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        public void Refresh()
        {
            // Passes false so the refresh does not climb to the ancestors. The loop then repeats
            // the refresh down the tree.
            ReadActiveStateChanged(false);
            foreach (var indekselement in _indeks)
            {                
                indekselement.Refresh();
            }
        }

        /// <summary>
        /// Notifies this node, then its ancestors, then every descendant. Children are called with
        /// false so they do not call back up. With true, parent and child would call each other
        /// without end.
        /// </summary>
        protected virtual void ReadActiveStateChanged(bool callParent = true)
        {
            OnPropertyChanged("Unread");
            OnPropertyChanged("FontWeight");
            OnPropertyChanged("FontColor");
            OnPropertyChanged("UnreadCount");
            OnPropertyChanged("Enabled");
            OnPropertyChanged("RedFlagVisibility");
            OnPropertyChanged("YellowFlagVisibility");
            if(callParent)
                Parent?.ReadActiveStateChanged();
            foreach (var indekselement in _indeks)
            {
                indekselement.ReadActiveStateChanged(false);
            }
        }

        /// <summary>
        /// Each change goes through the model first. The refresh then also reaches ancestors, whose
        /// unread counts may depend on this node.
        /// </summary>
        public void UserDeactivate()
        {
            _indhold.UserDeactivate();
            ReadActiveStateChanged();
        }

        public void UserActivate()        
        {
            _indhold.UserActivate();
            ReadActiveStateChanged();
        }

        public void CustomerDeactivate()
        {
            _indhold.CustomerDeactivate();
            ReadActiveStateChanged();
        }

        public void CustomerActivate()
        {
            _indhold.CustomerActivate();
            ReadActiveStateChanged();
        }

        public void MarkAsRead()
        {
            _indhold.MarkAsRead();
            ReadActiveStateChanged();
        }

        public void MarkAsUnread()
        {
            _indhold.MarkAsUnread();
            ReadActiveStateChanged();
        }
    }
}
