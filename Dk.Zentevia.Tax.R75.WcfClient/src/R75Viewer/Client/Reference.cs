namespace R75Viewer.Client {
    using System.Diagnostics;
    using System.ComponentModel;
    using System;
    using System.Threading;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningPeriodeStrukturType {
        
        private string rapportOplysningPeriodeKvalifikatorKodeField;
        
        private string rapportOplysningPeriodeKvalifikatorTekstField;
        
        private RapportOplysningPeriodeStrukturTypePeriode periodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningPeriodeKvalifikatorKode {
            get {
                return this.rapportOplysningPeriodeKvalifikatorKodeField;
            }
            set {
                this.rapportOplysningPeriodeKvalifikatorKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningPeriodeKvalifikatorTekst {
            get {
                return this.rapportOplysningPeriodeKvalifikatorTekstField;
            }
            set {
                this.rapportOplysningPeriodeKvalifikatorTekstField = value;
            }
        }
        
        /// <remarks/>
        public RapportOplysningPeriodeStrukturTypePeriode Periode {
            get {
                return this.periodeField;
            }
            set {
                this.periodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningPeriodeStrukturTypePeriode {
        
        private object itemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DatoPeriode", typeof(RapportOplysningPeriodeStrukturTypePeriodeDatoPeriode))]
        [System.Xml.Serialization.XmlElementAttribute("Aarraekke", typeof(RapportOplysningPeriodeStrukturTypePeriodeAarraekke))]
        [System.Xml.Serialization.XmlElementAttribute("AarIdentifikator", typeof(string), DataType="gYear", Namespace="http://rep.oio.dk/oib/dato.tid.maal/xml.schema/")]
        [System.Xml.Serialization.XmlElementAttribute("AarKvartal", typeof(RapportOplysningPeriodeStrukturTypePeriodeAarKvartal))]
        [System.Xml.Serialization.XmlElementAttribute("AarMaaned", typeof(RapportOplysningPeriodeStrukturTypePeriodeAarMaaned))]
        [System.Xml.Serialization.XmlElementAttribute("RapportOplysningPeriodeDato", typeof(System.DateTime), DataType="date", Namespace="urn:oio:skat:personskat:1.0.0")]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningPeriodeStrukturTypePeriodeAarKvartal {
        
        private string aarIdentifikatorField;
        
        private KvartalKodeType kvartalKodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear", Namespace="http://rep.oio.dk/oib/dato.tid.maal/xml.schema/")]
        public string AarIdentifikator {
            get {
                return this.aarIdentifikatorField;
            }
            set {
                this.aarIdentifikatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://rep.oio.dk/oib/oekonomi.skat/xml.schema/")]
        public KvartalKodeType KvartalKode {
            get {
                return this.kvartalKodeField;
            }
            set {
                this.kvartalKodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningPeriodeStrukturTypePeriodeAarMaaned {
        
        private string aarIdentifikatorField;
        
        private string maanedKodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear", Namespace="http://rep.oio.dk/oib/dato.tid.maal/xml.schema/")]
        public string AarIdentifikator {
            get {
                return this.aarIdentifikatorField;
            }
            set {
                this.aarIdentifikatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gMonth", Namespace="http://rep.oio.dk/oib/dato.tid.maal/xml.schema/")]
        public string MaanedKode {
            get {
                return this.maanedKodeField;
            }
            set {
                this.maanedKodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningPeriodeStrukturTypePeriodeAarraekke {
        
        private string rapportOplysningPeriodeStartAarIdentifikatorField;
        
        private string rapportOplysningPeriodeSlutAarIdentifikatorField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear", Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningPeriodeStartAarIdentifikator {
            get {
                return this.rapportOplysningPeriodeStartAarIdentifikatorField;
            }
            set {
                this.rapportOplysningPeriodeStartAarIdentifikatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear", Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningPeriodeSlutAarIdentifikator {
            get {
                return this.rapportOplysningPeriodeSlutAarIdentifikatorField;
            }
            set {
                this.rapportOplysningPeriodeSlutAarIdentifikatorField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningPeriodeStrukturTypePeriodeDatoPeriode {
        
        private DateIntervalType dateIntervalField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://rep.oio.dk/xkom.dk/xml/schemas/2007/09/01/")]
        public DateIntervalType DateInterval {
            get {
                return this.dateIntervalField;
            }
            set {
                this.dateIntervalField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningProcentStrukturType {
        
        private string rapportOplysningProcentKvalifikatorKodeField;
        
        private string rapportOplysningProcentKvalifikatorTekstField;
        
        private decimal rapportOplysningProcentField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningProcentKvalifikatorKode {
            get {
                return this.rapportOplysningProcentKvalifikatorKodeField;
            }
            set {
                this.rapportOplysningProcentKvalifikatorKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningProcentKvalifikatorTekst {
            get {
                return this.rapportOplysningProcentKvalifikatorTekstField;
            }
            set {
                this.rapportOplysningProcentKvalifikatorTekstField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public decimal RapportOplysningProcent {
            get {
                return this.rapportOplysningProcentField;
            }
            set {
                this.rapportOplysningProcentField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningKvantumStrukturType {
        
        private string rapportOplysningKvantumKvalifikatorKodeField;
        
        private string rapportOplysningKvantumKvalifikatorTekstField;
        
        private decimal rapportOplysningKvantumMaalField;
        
        private string rapportOplysningKvantumEnhedKodeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningKvantumKvalifikatorKode {
            get {
                return this.rapportOplysningKvantumKvalifikatorKodeField;
            }
            set {
                this.rapportOplysningKvantumKvalifikatorKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningKvantumKvalifikatorTekst {
            get {
                return this.rapportOplysningKvantumKvalifikatorTekstField;
            }
            set {
                this.rapportOplysningKvantumKvalifikatorTekstField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public decimal RapportOplysningKvantumMaal {
            get {
                return this.rapportOplysningKvantumMaalField;
            }
            set {
                this.rapportOplysningKvantumMaalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningKvantumEnhedKode {
            get {
                return this.rapportOplysningKvantumEnhedKodeField;
            }
            set {
                this.rapportOplysningKvantumEnhedKodeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningBeloebStrukturType {
        
        private string rapportOplysningBeloebKvalifikatorKodeField;
        
        private string rapportOplysningBeloebKvalifikatorTekstField;
        
        private decimal rapportOplysningBeloebField;
        
        private ValutaKodeType valutaKodeField;

        private bool valutaKodeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningBeloebKvalifikatorKode {
            get {
                return this.rapportOplysningBeloebKvalifikatorKodeField;
            }
            set {
                this.rapportOplysningBeloebKvalifikatorKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningBeloebKvalifikatorTekst {
            get {
                return this.rapportOplysningBeloebKvalifikatorTekstField;
            }
            set {
                this.rapportOplysningBeloebKvalifikatorTekstField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public decimal RapportOplysningBeloeb {
            get {
                return this.rapportOplysningBeloebField;
            }
            set {
                this.rapportOplysningBeloebField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://rep.oio.dk/skat.dk/TSE/angivelse/xml/schemas/2006/09/01/")]
        public ValutaKodeType ValutaKode {
            get {
                return this.valutaKodeField;
            }
            set {
                this.valutaKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValutaKodeSpecified {
            get {
                return this.valutaKodeFieldSpecified;
            }
            set {
                this.valutaKodeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningMarkeringStrukturType {
        
        private string rapportOplysningMarkeringKvalifikatorKodeField;
        
        private string rapportOplysningMarkeringKvalifikatorTekstField;
        
        private string rapportOplysningMarkeringKodeField;
        
        private string rapportOplysningMarkeringTekstField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningMarkeringKvalifikatorKode {
            get {
                return this.rapportOplysningMarkeringKvalifikatorKodeField;
            }
            set {
                this.rapportOplysningMarkeringKvalifikatorKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningMarkeringKvalifikatorTekst {
            get {
                return this.rapportOplysningMarkeringKvalifikatorTekstField;
            }
            set {
                this.rapportOplysningMarkeringKvalifikatorTekstField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningMarkeringKode {
            get {
                return this.rapportOplysningMarkeringKodeField;
            }
            set {
                this.rapportOplysningMarkeringKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningMarkeringTekst {
            get {
                return this.rapportOplysningMarkeringTekstField;
            }
            set {
                this.rapportOplysningMarkeringTekstField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningReferenceStrukturType {
        private string rapportOplysningReferenceKvalifikatorKodeField;
        
        private string rapportOplysningReferenceKvalifikatorNavnField;
        
        private string rapportOplysningReferenceTekstField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningReferenceKvalifikatorKode {
            get {
                return this.rapportOplysningReferenceKvalifikatorKodeField;
            }
            set {
                this.rapportOplysningReferenceKvalifikatorKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningReferenceKvalifikatorNavn {
            get {
                return this.rapportOplysningReferenceKvalifikatorNavnField;
            }
            set {
                this.rapportOplysningReferenceKvalifikatorNavnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningReferenceTekst {
            get {
                return this.rapportOplysningReferenceTekstField;
            }
            set {
                this.rapportOplysningReferenceTekstField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class RapportOplysningIdentifikationStrukturType {
        
        private string rapportOplysningIdentifikationKvalifikatorKodeField;
        
        private string rapportOplysningIdentifikationKvalifikatorTekstField;
        
        private RapportOplysningIdentifikationStrukturTypeIdentifikator identifikatorField;
        
        private string rapportOplysningIdentifikationNavnField;
        
        private string rapportOplysningIdentifikationBoNavnField;
        
        private RapportOplysningAdresseStrukturType rapportOplysningAdresseStrukturField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningIdentifikationKvalifikatorKode {
            get {
                return this.rapportOplysningIdentifikationKvalifikatorKodeField;
            }
            set {
                this.rapportOplysningIdentifikationKvalifikatorKodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningIdentifikationKvalifikatorTekst {
            get {
                return this.rapportOplysningIdentifikationKvalifikatorTekstField;
            }
            set {
                this.rapportOplysningIdentifikationKvalifikatorTekstField = value;
            }
        }
        
        /// <remarks/>
        public RapportOplysningIdentifikationStrukturTypeIdentifikator Identifikator {
            get {
                return this.identifikatorField;
            }
            set {
                this.identifikatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningIdentifikationNavn {
            get {
                return this.rapportOplysningIdentifikationNavnField;
            }
            set {
                this.rapportOplysningIdentifikationNavnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:1.0.0")]
        public string RapportOplysningIdentifikationBoNavn {
            get {
                return this.rapportOplysningIdentifikationBoNavnField;
            }
            set {
                this.rapportOplysningIdentifikationBoNavnField = value;
            }
        }
        
        /// <remarks/>
        public RapportOplysningAdresseStrukturType RapportOplysningAdresseStruktur {
            get {
                return this.rapportOplysningAdresseStrukturField;
            }
            set {
                this.rapportOplysningAdresseStrukturField = value;
            }
        }
    }
}
