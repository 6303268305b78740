using System;
using System.Collections.Generic;
using System.Windows.Input;
using Dk.Zentevia.Tax.R75.Model;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Indeks.ViewModels
{
    /// <summary>
    /// Tri-state checkbox node. Its state passes down to children, and a mixed state can be
    /// restored from saved child states.
    /// </summary>
    internal class IndholdViewModel : BaseIndholdViewModel
    {
        internal static GeneralUiViewModel UiViewModel = new GeneralUiViewModel();
        /// <summary>
        /// Setting Valgt re-enters through child setters. The wait cursor is cleared only when the
        /// outermost setter finishes.
        /// </summary>
        private static int _busyDepth;
        internal enum ChangeIn
        {
            InholdNullValgt,
            IndholdIsNotValgt,
            IndholdIsValgt,
        }

        private INotifier<ChangeIn> _notifier;
        internal INotifier<ChangeIn> Notifier
        {
            get { return _notifier; }
            set
            {
                SingleNotifyBehaviour.CheckSetterIsValid(_notifier, value);
                _notifier = value;
            }
        }

        /// <summary>
        /// Maps child position to Valgt, saved before the node leaves mixed state. LoadState
        /// replays it when the node becomes null again.
        /// </summary>
        private readonly Dictionary<int, bool?> _checkedState = new Dictionary<int, bool?>();
        private bool? _valgt = false;

        protected IndholdViewModel()
        {
        }

        /// <summary>
        /// All children agreeing gives that state, and no children gives true. Otherwise the node
        /// starts mixed.
        /// </summary>
        public IndholdViewModel(BaseIndholdViewModel parent, IndholdElement indhold)
            : base(parent, indhold)
        {
            Notifier = new NullNotifier<ChangeIn>();
            bool currentstate;
            if (IsAllSameState(out currentstate))
                _valgt = currentstate;
            else _valgt = null;
            foreach (var subItem in Indeks)
            {
                var subItemAsSekvensViewModel = subItem as SekvensViewModel;
                if (subItemAsSekvensViewModel != null)
                    subItemAsSekvensViewModel.Notifier = new Notifier<SekvensViewModel.ChangeIn>(changeIn => OnSubItemStateChanged());
                var subItemAsIndholdViewModel = subItem as IndholdViewModel;
                if (subItemAsIndholdViewModel != null)
                    subItemAsIndholdViewModel.Notifier = new Notifier<ChangeIn>(changeIn => OnSubItemStateChanged());
            }
        }

        /// <summary>
        /// A child's new state climbs up: this node takes the children's common state, or null
        /// when they differ, without passing it down again.
        /// </summary>
        private void OnSubItemStateChanged()
        {
            if (StateHandlingDisabled) return;
            bool currentstate;
            bool? valgt = IsAllSameState(out currentstate) ? currentstate : (bool?) null;
            if (_valgt == valgt) return;
            _valgt = valgt;
            OnCheckedStateChanged();
        }
        
        public bool StateHandlingDisabled { get; set; }

        public bool? Valgt
        {
            get
            {
                return _valgt;
            }
            set
            {
                if (_valgt == value) return;
                _valgt = value;
                var disableSelectOnChecked = DisableSelectOnCheckedGlobal;
                DisableSelectOnCheckedGlobal = true;
                // NOTE! I need to protect the UI when long running updates occur, since user can choose multiple
                // options. BusyIndicator doesn't show until released and this cannot be waited for, since the
                // binding only finishes then.
                _busyDepth++;
                try
                {
                    UiViewModel.SetMouseCursor(Cursors.Wait);
                    SetSubItemState();
                    UiViewModel.DoEvents();
                }
                finally
                {
                    if(--_busyDepth == 0) UiViewModel.SetMouseCursor(null);                    
                }
                DisableSelectOnCheckedGlobal = disableSelectOnChecked;
                // Raised after the cascade, so listeners see the children already updated.
                OnCheckedStateChanged();
            }
        }

        /// <summary>
        /// StateHandlingDisabled stops child setters from cascading back in. Setting false saves
        /// mixed child states first. Example: children true, false are saved as {0: true, 1: false}
        /// and both become false. Setting null later restores them.
        /// </summary>
        private void SetSubItemState()
        {
            if (StateHandlingDisabled) return;
            StateHandlingDisabled = true;
            if (_valgt == null)
            {                
                LoadState();
                if (IsAllSameState())
                {
                    // Re-enabled before setting false, so the nested setter clears the children.
                    StateHandlingDisabled = false;
                    Valgt = false;
                    return;
                }
            }
            else if (_valgt == true)
            {
                SetAllSubstate();                
            }
            else
            {
                if (!IsAllSameState()) SaveCheckedState();
                SetAllSubstate();
            }
            StateHandlingDisabled = false;
        }

        private static void SetAllSubstate(IEnumerable<BaseIndholdViewModel> baseIndholdViewModels, bool? value)
        {            
            // Sequence children cannot be null, so null becomes false for them. IndholdViewModel
            // children receive the value unchanged. Other kinds are left alone.
            var valueBool = value.GetValueOrDefault();
            foreach (var subItem in baseIndholdViewModels)
            {
                var subItemAsSekvensViewModel = subItem as SekvensViewModel;
                if (subItemAsSekvensViewModel != null) { subItemAsSekvensViewModel.Valgt = valueBool; continue; }
                var subItemAsIndholdViewModel = subItem as IndholdViewModel;
                if (subItemAsIndholdViewModel != null) subItemAsIndholdViewModel.Valgt = value;
                // Hvis den ikke kan casted, er den vel StamData eller ordinær Indhold... fx. PersonIndhold fx er immun...
            }
        }

        public void SetAllSubstate()
        {
            SetAllSubstate(Indeks, _valgt);
        }

        internal void SaveCheckedState()
        {
            // Keys are positions in Indeks, so the saved map only fits while the child list is
            // unchanged.
            _checkedState.Clear();
            for (var i = 0; i < Indeks.Count; i++)
            {
                var item = Indeks[i];
                var itemAsSekvensViewModel = item as SekvensViewModel;
                if (itemAsSekvensViewModel != null)
                {
                    _checkedState.Add(i, itemAsSekvensViewModel.Valgt);
                    continue;
                }
                var itemAsIndholdViewModel = item as IndholdViewModel;
                if (itemAsIndholdViewModel != null)
                {
                    _checkedState.Add(i, itemAsIndholdViewModel.Valgt);                    
                }
            }
        }

        /// <summary>
        /// Positions without a saved entry keep their current state. Sequence entries were saved
        /// from bool, so Value never throws for them.
        /// </summary>
        public void LoadState()
        {
            for (var i = 0; i < Indeks.Count; i++)
            {
                if (!_checkedState.ContainsKey(i)) continue;
                {
                    var item = Indeks[i];
                    if (item is SekvensViewModel)
                    {
                        ((SekvensViewModel) item).Valgt = _checkedState[i].Value;
                    }
                    if (item is IndholdViewModel)
                    {
                        var indholdViewModel = (IndholdViewModel) item;
                        // Disabled so the setter does not cascade. The matching restore or cascade
                        // is then applied explicitly.
                        indholdViewModel.StateHandlingDisabled = true;
                        indholdViewModel.Valgt = _checkedState[i];                        
                        if (indholdViewModel.Valgt == null)
                        {
                            indholdViewModel.LoadState();
                        }else indholdViewModel.SetAllSubstate();
                        indholdViewModel.StateHandlingDisabled = false;
                    }
                }
            }
        }

        private static ChangeIn BoolToState(bool? state)
        {
            if (state == null) return ChangeIn.InholdNullValgt;            
            if (!state.Value) return ChangeIn.IndholdIsNotValgt;
            return ChangeIn.IndholdIsValgt;
        }
        
        protected void OnCheckedStateChanged()
        {
            var state = BoolToState(_valgt);
            Notifier.Notify(state);
            OnPropertyChanged("Valgt");
        }

        public override void Accept(IViewModelVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Any value outside the three members throws.
        /// </summary>
        public static bool? ChangeToBoolOrNull(ChangeIn changeIn)
        {
            if (changeIn == ChangeIn.InholdNullValgt) return null;
            if (changeIn == ChangeIn.IndholdIsValgt) return true;
            if(changeIn == ChangeIn.IndholdIsNotValgt) return false;
            throw new NotImplementedException("ChangeIn changeIn");
        }
    }   
}
