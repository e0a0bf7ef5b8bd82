using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Xml.Serialization;
using System;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V2
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://mt.com/em/CertificatePrintoutManifest/V2")]
    [XmlRootAttribute(Namespace="http://mt.com/em/CertificatePrintoutManifest/V2", IsNullable=false)]
    public partial class Manifest {
        
        private string nameField;
        
        private ManifestType[] certificateTypesField;
        
        private string contractVersionField;
        
        private string modelVersionField;
        
        private string printoutVersionField;

        private string entryAssemblyNameField;

        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [XmlArrayItemAttribute("Type", IsNullable=false)]
        public ManifestType[] CertificateTypes {
            get {
                return this.certificateTypesField;
            }
            set {
                this.certificateTypesField = value;
            }
        }
        
        /// <remarks/>
        public string ContractVersion {
            get {
                return this.contractVersionField;
            }
            set {
                this.contractVersionField = value;
            }
        }
        
        /// <remarks/>
        public string ModelVersion {
            get {
                return this.modelVersionField;
            }
            set {
                this.modelVersionField = value;
            }
        }
        
        /// <remarks/>
        public string PrintoutVersion {
            get {
                return this.printoutVersionField;
            }
            set {
                this.printoutVersionField = value;
            }
        }
        
        /// <remarks/>
        public string EntryAssemblyName {
            get {
                return this.entryAssemblyNameField;
            }
            set {
                this.entryAssemblyNameField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://mt.com/em/CertificatePrintoutManifest/V2")]
    public partial class ManifestType {
        
        private string codeField;
        
        private string[] languagesField;
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string[] languages {
            get {
                return this.languagesField;
            }
            set {
                this.languagesField = value;
            }
        }
    }
}
