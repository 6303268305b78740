/*
 * Serves as the abstract base of the content tree. Each node holds its parent and an ordered list
 * of children. Saving, loading and read marking recurse down through the children. Certainty,
 * unread counts and DontMap are computed from the children, and change notifications bubble up
 * from a node to the root. Deactivation is derived from license settings and from the parent's
 * text or the sequence's group name.
 */
using System.Collections.Generic;
using Dk.Zentevia.Tax.R75.Model.UserSettings;

namespace Dk.Zentevia.Tax.R75.Model
{
    public abstract class IndholdElement : IAcceptVisit<IIndholdElementVisitor>
    {
        /// <summary>
        /// Children in insertion order. The list is exposed through IndholdElements, so callers can
        /// also add to it directly.
        /// </summary>
        private readonly List<IndholdElement> _indeks = new List<IndholdElement>();
        /// <summary>
        /// Null at the root. GetCprnr and Deactivated read it without a null check, so they expect
        /// a parent.
        /// </summary>
        protected IndholdElement Parent;
        /// <summary>
        /// Cache for DontMap, where null means not yet computed. Once set it is never reset, and
        /// AreEqual compares the cached value as it stands, null included.
        /// </summary>
        private bool? _dontMap = null;

        /// <summary>
        /// Walks up the parents until it reaches a StamdataIndholdElement, so the node needs such
        /// an ancestor.
        /// </summary>
        public string GetCprnr()
        {
            if (this is StamdataIndholdElement)
            {
                return (this as StamdataIndholdElement).Cpr;
            }
            return Parent.GetCprnr();
        }

        /// <summary>
        /// What a notification reports: ForbrugUnread when a data element of a sequence changed,
        /// Valgt when the selection changed.
        /// </summary>
        public enum ChangeIn
        {
            ForbrugUnread,
            Valgt
        }

        public INotifier<ChangeIn> Notifier { get; set; }
        protected bool IsValgtProtected = false;

        protected IndholdElement(IndholdElement parent)
        {
            this.Parent = parent;
        }

        // Bubbling event, indicates whether any changes has occured at a lower level.
        protected void OnChanged(bool contentsChanged)
        {
            // Each level from this node up to the root notifies through its own Notifier, if it
            // has one: true is reported as ForbrugUnread and false as Valgt.
            if (Notifier != null)
            {
                Notifier.Notify(contentsChanged ? ChangeIn.ForbrugUnread : ChangeIn.Valgt);
            }
            if (Parent != null)
            {
                Parent.OnChanged(contentsChanged);
            }
        }

        private bool DontMapEquals(bool? otherMap)
        {
            return _dontMap == otherMap;
        }

        public void AddElement(IndholdElement element)
        {
            _indeks.Add(element);
        }

        /// <summary>
        /// Compares the selection flag, the cached DontMap and the children, pairwise in order and
        /// recursively. Tekst and Parent are not compared.
        /// </summary>
        public virtual bool AreEqual(IndholdElement other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.IsValgtProtected != other.IsValgtProtected)
            {
                return false;
            }

            if (!DontMapEquals(other._dontMap))
            {
                return false;
            }

            #region Equals - check lister

            if (!Lists.HasSameOrderedContent<IndholdElement>(_indeks, other._indeks, (left, right) =>
                                                                       {
                                                                           return left.AreEqual(right);
                                                                       }))
            {
                return false;
            }

            #endregion

            return true;
        }

        #region IAcceptVisit<IIndholdElementVisitor> Members

        public abstract void Accept(IIndholdElementVisitor visitor);

        #endregion

        public virtual void SaveState()
        {
            foreach (var element in _indeks)
            {
                element.SaveState();
            }
        }

        public virtual void LoadState()
        {
            foreach (var element in _indeks)
            {
                element.LoadState();
            }
        }

        /// <summary>
        /// These four hooks do nothing in the base class; subclasses override them where
        /// CanDeactivate holds.
        /// </summary>
        public virtual void UserDeactivate()
        {
        }

        public virtual void UserActivate()
        {
        }

        public virtual void CustomerDeactivate()
        {
        }

        public virtual void CustomerActivate()
        {
        }

        public virtual void SiblingWillSave()
        {
        }

        public virtual bool CanDeactivate { get { return false; } }

        public virtual void MarkAsRead()
        {
            foreach (var element in _indeks)
            {
                element.MarkAsRead();
            }
        }

        public virtual void MarkAsUnread()
        {
            foreach (var element in _indeks)
            {
                element.MarkAsUnread();
            }
        }

        public List<IndholdElement> IndholdElements { get { return _indeks; } }

        public virtual bool Valgt
        {
            get
            {
                return IsValgtProtected;
            }
            set
            {
                // A deactivated sequence can never be selected.

                if (IsDeactivatedByInnerState())
                {
                    IsValgtProtected = false;
                }
                else
                {
                    IsValgtProtected = value;
                }
            }
        }

        /// <summary>
        /// Starts at 2, skips children that report 0, and takes the lowest remaining value.
        /// Children reporting 0, 1 and 2 give 1, and a node with no children, or only children
        /// reporting 0, gives 2.
        /// </summary>
        public virtual int RawCertainty
        {
            get
            {
                int result = 2;

                foreach (var element in _indeks)
                {
                    if (element.RawCertainty == 0)
                    {
                        continue;
                    }

                    if (result == 0 || element.RawCertainty < result)
                    {
                        result = element.RawCertainty;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Uses the same rule as RawCertainty, applied to the children's Certainty.
        /// </summary>
        public virtual int Certainty
        {
            get
            {
                int result = 2;

                foreach (var element in _indeks)
                {
                    if (element.Certainty == 0)
                    {
                        continue;
                    }

                    if (result == 0 || element.Certainty < result)
                    {
                        result = element.Certainty;
                    }
                }

                return result;
            }
        }

        public string Tekst { get; set; }

        /// <summary>
        /// A deactivated node is never unread; otherwise it is unread when at least one unread item
        /// is counted below it.
        /// </summary>
        public virtual bool Unread { get { return Deactivated ? false : UnreadCount > 0; } }

        public virtual bool WillSave
        {
            get
            {
                return false;
            }
        }

        public virtual bool Deactivated
        {
            get
            {
                // Needs a parent with non-null Tekst in addition to the license-based inner state.
                return this.Parent.Tekst != null && IsDeactivatedByInnerState();
            }
        }

        /// <summary>
        /// Returns false unless the parent's text is Aktieoplysninger or Investeringsforeninger og
        /// -selskaber, or this node is a sequence whose group name is Obligationer or Obligationer
        /// med særlige ejerforhold. In those cases it returns true only when licensing is on and
        /// the user lacks the securities license.
        /// </summary>
        private bool IsDeactivatedByInnerState()
        {
            var ss = this as SekvensIndholdElement;
            bool deactive = UserSettings.Users.CurrentUser.UseLicense && !UserSettings.Users.CurrentUser.HasLicenseToVaerdiPapir;

            var delResult =  !"Aktieoplysninger".Equals(this.Parent?.Tekst) &&
                    !"Investeringsforeninger og -selskaber".Equals(this.Parent?.Tekst) &&
                    !"Obligationer".Equals(ss?.GruppeNavn) &&
                    !"Obligationer med særlige ejerforhold".Equals(ss?.GruppeNavn) ? false : deactive;
            return delResult;
        }

        public virtual bool UserDeactivated { get { return false; } }

        public virtual bool CustomerDeactivated { get { return false; } }

        /// <summary>
        /// True only when every child is DontMap, so a node with no children gives true. The result
        /// is computed on first read and then cached.
        /// </summary>
        public virtual bool DontMap
        {
            get
            {
                if (_dontMap == null)
                {
                    _dontMap = true;

                    foreach (var i in this.IndholdElements)
                    {
                        if (!i.DontMap)
                        {
                            _dontMap = false;
                        }
                    }
                }

                return _dontMap.Value;
            }
        }

        /// <summary>
        /// Sums the children's counts and gives 0 for a deactivated node, which also hides
        /// everything beneath it; a node with no children counts 0 unless a subclass overrides
        /// this.
        /// </summary>
        public virtual int UnreadCount
        {
            get
            {
                if (this.Deactivated)
                {
                    return 0;
                }

                var result = 0;

                foreach (var indholdElement in _indeks)
                {
                    result += indholdElement.UnreadCount;
                }

                return result;
            }
        }
    }
}
