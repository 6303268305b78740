/*
 * Builds the master data node of one report. It reads the CPR number, person name, estate name,
 * year and address from the report element and sets its text from the name and year. It adds one
 * GruppeIndholdElement child for each group structure found anywhere below. AreEqual compares
 * these fields and the address before deferring to the base, and Accept visits this node and then
 * its children.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Dk.Zentevia.Tax.R75.Model.Extensions;


namespace Dk.Zentevia.Tax.R75.Model
{
    public class StamdataIndholdElement : IndholdElement
    {
        private List<string> adresseLinie = new List<string>();

        public StamdataIndholdElement(IndholdElement parent, XElement rapportElement)
            : base(parent)
        {
            // The CPR number and person name are required, since a missing element makes Value
            // throw; the other fields use the OrDefault helpers.
            Cpr = rapportElement.Element(R75Document.N1NS + "PersonCivilRegistrationIdentifier").Value;
            PersonNavn = rapportElement.Element(R75Document.ItstNS + "PersonName").Value;
            IdentifikationsBoNavn = rapportElement.Element(R75Document.PersonSkatNS + "RapportOplysningIdentifikationBoNavn").ValueOrDefault();
            AarIdentifikator = rapportElement.Element(R75Document.SchemaNS + "AarIdentifikator").Int32ValueOrDefault();
            Adresse = new AdresseOplysning(rapportElement);
            // Shows the name followed by the year in parentheses.
            Tekst = PersonNavn + " (" + AarIdentifikator + ")";
            foreach(XElement gruppeElement in rapportElement.Descendants(R75Document.StructNS + "RapportOplysningGruppeStruktur"))
            {
                GruppeIndholdElement gruppeElem = new GruppeIndholdElement(this, gruppeElement);
                AddElement(gruppeElem);    
            }            
        }
        /// <summary>
        /// Returns false for null and throws when the other element is not master data. The first
        /// differing field returns false.
        /// </summary>
        public override bool AreEqual(IndholdElement other)
        {
            if (other == null)
            {
                return false;
            }
            StamdataIndholdElement otherStamdata = other as StamdataIndholdElement;
            if (otherStamdata == null)
            {
                throw new InvalidOperationException("!other is StamdataIndholdElement");
            }

            if(Cpr != otherStamdata.Cpr)
            {
                return false;
            }

            if (PersonNavn != otherStamdata.PersonNavn)
            {
                return false;
            }
            if (IdentifikationsBoNavn != otherStamdata.IdentifikationsBoNavn)
            {
                return false;
            }
            if (AarIdentifikator != otherStamdata.AarIdentifikator)
            {
                return false;
            }
            if (!AdresseOplysning.AreEqual(Adresse, otherStamdata.Adresse))
            {
                return false;
            }
            return base.AreEqual(other);
         }

        public AdresseOplysning Adresse { get; set; }

        public override void Accept(IIndholdElementVisitor visitor)
        {
            // Visits this node before its children, depth first.
            visitor.Visit(this);
            foreach (IndholdElement el in IndholdElements)
            {
                el.Accept(visitor);
            }
        }

        public string Cpr { get; set; }
        public string PersonNavn { get; set; }
        public string IdentifikationsBoNavn { get; set; }        
        public int AarIdentifikator { get; set; }
    }
}
