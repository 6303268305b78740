/*
 * Represents a group node in the content tree, built from one report group element. The group
 * reads its name and identifier and turns each structure list under it into a sequence. Each
 * sequence is placed under a child group named after the sequence's group name, and that child
 * group is created the first time the name is seen. Only groups whose parent is not a group can be
 * deactivated; their user and customer flags are stored and restored through the state managers
 * under the group id. Deactivated itself depends only on licensing for a fixed set of group names.
 */
using System.Linq;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.UserSettings;
using Dk.Zentevia.Tax.R75.Model.Extensions;

namespace Dk.Zentevia.Tax.R75.Model
{
    public class GruppeIndholdElement : IndholdElement
    {
        /// <summary>
        /// Changed only by the Activate and Deactivate methods or by LoadState, and persisted only
        /// when CanDeactivate holds.
        /// </summary>
        private bool userDeactivated = false;
        private bool customerDeactivated = false;
        private readonly string id;

        /// <summary>
        /// Used only by FindGruppe. The id stays null here, which is harmless because such a child
        /// has a group as parent, so CanDeactivate is false and its state is never saved or loaded.
        /// </summary>
        private GruppeIndholdElement(IndholdElement parent, string tekst)
            : base(parent)
        {
            this.Tekst = tekst;
        }

        public GruppeIndholdElement(IndholdElement parent, XElement element)
            : base(parent)
        {
            // First() throws InvalidOperationException when the element has no name or identifier
            // descendant, so both are required.
            Tekst = element.Descendants(R75Document.PersonSkatNS + "RapportOplysningGruppeNavn").First().ValueOrDefault();
            id = element.Descendants(R75Document.PersonSkatNS + "RapportOplysningGruppeIdentifikator").First().ValueOrDefault();

            // Sequences are never added directly to this group: each goes into the child group for
            // its group name, and sequences with the same name share one child.
            foreach (var element_container in element.Descendants(R75Document.StructNS + "RapportOplysningStrukturListe"))
            {
                var sekvens = new SekvensIndholdElement(this, element_container);
                var gruppe = FindGruppe(sekvens.GruppeNavn);
                gruppe.IndholdElements.Add(sekvens);
            }
        }

        private GruppeIndholdElement FindGruppe(string name)
        {
            // Finds the child group by its Tekst and returns the existing one, or else creates it
            // and adds it as a new child.
            var result = (GruppeIndholdElement)(IndholdElements.FirstOrDefault(i => i.Tekst == name));
            if (result == null)
            {
                result = new GruppeIndholdElement(this, name);
                AddElement(result);
            }

            return result;
        }

        public override void SaveState()
        {
            base.SaveState();
            // Only groups that can be deactivated write their two flags, keyed by id, after their
            // children have saved.
            if (CanDeactivate)
            {
                CustomerStateManager.SaveGroup(id, customerDeactivated);
                UserStateManager.SaveGroup(id, userDeactivated);
            }
        }

        public override void LoadState()
        {
            base.LoadState();
            if (CanDeactivate)
            {
                customerDeactivated = CustomerStateManager.LoadGroup(id);
                userDeactivated = UserStateManager.LoadGroup(id);
            }
        }

        /// <summary>
        /// True only when the parent is not itself a group, so only groups one level below a
        /// non-group node can be deactivated.
        /// </summary>
        public override bool CanDeactivate { get { return !(Parent is GruppeIndholdElement); } }

        public override void UserDeactivate()
        {
            userDeactivated = true;
        }

        public override void UserActivate()
        {
            userDeactivated = false;
        }

        public override void CustomerDeactivate()
        {
            customerDeactivated = true;
        }

        public override void CustomerActivate()
        {
            customerDeactivated = false;
        }

        public override bool Deactivated
        {
            get
            {
                // Ignores the user and customer flags. It returns true only when licensing is on,
                // the current user lacks the securities license, and either this group's name or
                // its parent's name matches one of the listed names.
                if (this.Tekst.Equals("Obligationer") ||
                    this.Tekst.Equals("Obligationer med særlige ejerforhold") ||
                    this.Tekst.Equals("Aktieoplysninger") ||
                    this.Parent.Tekst.Equals("Aktieoplysninger") ||
                    this.Tekst.Equals("Investeringsforeninger og -selskaber") ||
                    this.Parent.Tekst.Equals("Investeringsforeninger og -selskaber"))
                {
                    if (UserSettings.Users.CurrentUser.UseLicense)
                    {
                        return !UserSettings.Users.CurrentUser.HasLicenseToVaerdiPapir;                        
                    }
                }
                return false;
            }
        }
        
        public override bool UserDeactivated
        {
            get
            {
                return userDeactivated;
            }
        }

        public override bool CustomerDeactivated
        {
            get
            {
                return customerDeactivated;
            }
        }

        /// <summary>
        /// Visits this group before its children, so visitors see the tree in pre-order.
        /// </summary>
        public override void Accept(IIndholdElementVisitor visitor)
        {
            visitor.Visit(this);
            foreach (var indholdElement in IndholdElements)
            {
                indholdElement.Accept(visitor);
            }
        }
    }
}
