/*
 * View model for an index entry whose checked state (Valgt) is stored on its IndholdElement.
 * Setting Valgt writes through to the element, sends IndholdIsValgt or IndholdIsNotValgt to the
 * notifier, raises a property change, and selects the entry when it becomes checked unless
 * DisableSelectOnCheckedGlobal is set. A ForbrugUnread change on the element forces the entry to
 * checked.
 */
using Dk.Zentevia.Tax.R75.Model;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Indeks.ViewModels
{
    internal class SekvensViewModel : BaseIndholdViewModel
    {
        internal enum ChangeIn
        {
            IndholdIsNotValgt,
            IndholdIsValgt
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

        public SekvensViewModel(BaseIndholdViewModel parent, IndholdElement indhold)
            : base(parent, indhold)
        {
            // A NullNotifier is assigned first, so Notifier is set before OnCheckedStateChanged
            // can call Notify on it.
            Notifier = new NullNotifier<ChangeIn>();
            // An element that is already checked raises Valgt once, so bindings pick up the
            // starting state.
            if (indhold.Valgt)
                OnPropertyChanged("Valgt");
        }

        protected override void DoListenOnIndhold(IndholdElement.ChangeIn changeIn)
        {
            base.DoListenOnIndhold(changeIn);
            if (changeIn == IndholdElement.ChangeIn.ForbrugUnread)
            {
                // Setting Valgt runs OnCheckedStateChanged while the flag still holds its current
                // value; the flag is cleared only afterwards.
                Valgt = true;
                DisableSelectOnCheckedGlobal = false;
            } // hack to select 
        }

        public bool Valgt
        {
            get { return Indhold.Valgt;}
            set
            {
                // Returns early when the value is unchanged, so the notifier, the property change
                // and the selection fire only on a real change.
                if (Indhold.Valgt == value) return;
                Indhold.Valgt = value;
                OnCheckedStateChanged();
            }
        }

        protected void OnCheckedStateChanged()
        {
            var state = Indhold.Valgt ? ChangeIn.IndholdIsValgt : ChangeIn.IndholdIsNotValgt;
            Notifier.Notify(state);
            OnPropertyChanged("Valgt");
            if(Valgt)
                if(!DisableSelectOnCheckedGlobal)
                Selected = true;
        }

        public override void Accept(IViewModelVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
