using System;
using System.Diagnostics;

namespace LorvoTorSvr
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ProgramConfig
    {
        private string selneTorUserName;
        private string selneTorPassword;
        private bool isSavePassword;
        private bool isquitvss;
        private DateTime servicestart;

        public string UsernameSelneTor
        {
            get { return selneTorUserName; }
            set { selneTorUserName = value; }
        }

        public string PasswordSelneTor
        {
            get { return selneTorPassword; }
            set { selneTorPassword = value; }
        }

        public bool IsSavePasswordSelneTor
        {
            get { return isSavePassword; }
            set { isSavePassword = value; }
        }

        public bool Isquitvss
        {
            get { return isquitvss; }
            set { isquitvss = value; }
        }

        public DateTime servicestarttime
        {
            get { return servicestart; }
            set { servicestart = value; }
        }

    }
}
