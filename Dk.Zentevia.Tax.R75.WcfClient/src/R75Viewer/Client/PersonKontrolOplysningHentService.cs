// Out of the build (README): the WSE3 web-service class, which nothing calls and which needs
// Microsoft.Web.Services3, and repeats of proxy classes whose versions in their own files are fuller.
namespace R75Viewer.Client {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Threading;
    using System.Xml.Serialization;
    using Microsoft.Web.Services3;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PersonKontrolOplysningHentServiceBinding", Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class PersonKontrolOplysningHentService : Microsoft.Web.Services3.WebServicesClientProtocol {
        
        private System.Threading.SendOrPostCallback getPersonKontrolOplysningHentOperationCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("urn:getPersonKontrolOplysningHent", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        public string getPersonKontrolOplysningHentRaw([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")] PersonKontrolOplysningHent_IType PersonKontrolOplysningHent_I) {
            object[] results = this.Invoke("getPersonKontrolOplysningHentRaw", new object[] {
                        PersonKontrolOplysningHent_I});
            return ((System.Xml.XmlNode)(this.ResponseSoapContext.Envelope)).OuterXml;
        }
        
        public void GetKontrolOplysningerAsync(string cpr, string aar, PersonKontrolOplysningerReceived callback) {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ExecuteGetKontrolOplysningerAsync), new CallState() {
                cpr = cpr,
                aar = aar,
                callback = callback
            });
        }

        private void ExecuteGetKontrolOplysningerAsync(object state) {
            CallState callState = (CallState)state;
            try {
                string result = this.GetKontrolOplysninger(callState.cpr, callState.aar);
                callState.callback(result, null, false);
            }
            catch (Exception ex) {
                callState.callback(null, ex.Message, false);
            }    
        }

        public string GetKontrolOplysninger(string cpr, string aar) {
            HovedOplysningerType head = new HovedOplysningerType();
            head.TransaktionIdentifikator = Guid.NewGuid().ToString();
            head.TransaktionTid = DateTime.UtcNow;
            head.TransaktionTidSpecified = true;

            PersonKontrolOplysningHent_IType sendStruct = new PersonKontrolOplysningHent_IType();
            sendStruct.HovedOplysninger = head;
            
            PersonKontrolOplysningHent_ITypePersonAar personAar = new PersonKontrolOplysningHent_ITypePersonAar();
            personAar.PersonCivilRegistrationIdentifier = cpr;
            personAar.AarIdentifikator = aar;
            sendStruct.PersonAar = personAar;

            return getPersonKontrolOplysningHentRaw(sendStruct);
        }

        public static bool UseProduction = false;
        
        /// <remarks/>
        public PersonKontrolOplysningHentService() {
            if (UseProduction) {
                this.Url = "https://services.extranet.skat.dk/vericert/services/PersonKontrolOplysningHentServicePort";
            }
            else {
                this.Url = "https://services.extranet.demo.skat.dk/vericert/services/PersonKontrolOplysningHentServicePort";
            }
        }
        
        /// <remarks/>
        public event getPersonKontrolOplysningHentCompletedEventHandler getPersonKontrolOplysningHentCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("PersonKontrolOplysningHent_O", Namespace="urn:oio:skat:personskat:ws:1.0.0")]
        public PersonKontrolOplysningHent_OType getPersonKontrolOplysningHent([System.Xml.Serialization.XmlElementAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")] PersonKontrolOplysningHent_IType PersonKontrolOplysningHent_I) {
            object[] results = this.Invoke("getPersonKontrolOplysningHent", new object[] {
                        PersonKontrolOplysningHent_I});
            return ((PersonKontrolOplysningHent_OType)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetPersonKontrolOplysningHent(PersonKontrolOplysningHent_IType PersonKontrolOplysningHent_I, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPersonKontrolOplysningHent", new object[] {
                        PersonKontrolOplysningHent_I}, callback, asyncState);
        }
        
        /// <remarks/>
        public PersonKontrolOplysningHent_OType EndgetPersonKontrolOplysningHent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PersonKontrolOplysningHent_OType)(results[0]));
        }
        
        /// <remarks/>
        public void getPersonKontrolOplysningHentAsync(PersonKontrolOplysningHent_IType PersonKontrolOplysningHent_I) {
            this.getPersonKontrolOplysningHentAsync(PersonKontrolOplysningHent_I, null);
        }
        
        /// <remarks/>
        public void getPersonKontrolOplysningHentAsync(PersonKontrolOplysningHent_IType PersonKontrolOplysningHent_I, object userState) {
            if ((this.getPersonKontrolOplysningHentOperationCompleted == null)) {
                this.getPersonKontrolOplysningHentOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetPersonKontrolOplysningHentOperationCompleted);
            }
            this.InvokeAsync("getPersonKontrolOplysningHent", new object[] {
                        PersonKontrolOplysningHent_I}, this.getPersonKontrolOplysningHentOperationCompleted, userState);
        }
        
        private void OngetPersonKontrolOplysningHentOperationCompleted(object arg) {
            if ((this.getPersonKontrolOplysningHentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getPersonKontrolOplysningHentCompleted(this, new getPersonKontrolOplysningHentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }

        private class CallState {
            public string cpr;
            public string aar;
            public PersonKontrolOplysningerReceived callback;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:oio:skat:personskat:ws:1.0.0")]
    public class PersonKontrolOplysningHent_IType {
        
        private HovedOplysningerType hovedOplysningerField;
        
        private PersonKontrolOplysningHent_ITypePersonAar personAarField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/")]
        public HovedOplysningerType HovedOplysninger {
            get {
                return this.hovedOplysningerField;
            }
            set {
                this.hovedOplysningerField = value;
            }
        }
        
        /// <remarks/>
        public PersonKontrolOplysningHent_ITypePersonAar PersonAar {
            get {
                return this.personAarField;
            }
            set {
                this.personAarField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/skat.dk/basis/kontekst/xml/schemas/2006/09/01/")]
    public class HovedOplysningerType {
        
        private string transaktionIdentifikatorField;
        
        private System.DateTime transaktionTidField;

        private bool transaktionTidFieldSpecified;

        /// <remarks/>
        public string TransaktionIdentifikator {
            get {
                return this.transaktionIdentifikatorField;
            }
            set {
                this.transaktionIdentifikatorField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TransaktionTid {
            get {
                return this.transaktionTidField;
            }
            set {
                this.transaktionTidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransaktionTidSpecified {
            get {
                return this.transaktionTidFieldSpecified;
            }
            set {
                this.transaktionTidFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/xkom.dk/xml/schemas/2007/09/01/")]
    public class DateIntervalType {
        
        private object[] itemsField;
        
        private ItemsChoiceType[] itemsElementNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("StartDate", typeof(System.DateTime), DataType="date", Namespace="http://rep.oio.dk/xkom.dk/xml/schemas/2006/09/01/")]
        [System.Xml.Serialization.XmlElementAttribute("DurationMeasure", typeof(string), DataType="duration")]
        [System.Xml.Serialization.XmlElementAttribute("EndDate", typeof(System.DateTime), DataType="date", Namespace="http://rep.oio.dk/xkom.dk/xml/schemas/2007/04/15/")]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }
    }
    
}
