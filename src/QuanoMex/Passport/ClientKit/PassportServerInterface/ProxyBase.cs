namespace QuanoMex.Passport.ClientKit.PassportServerInterface
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [GeneratedCode("System.Xml", "2.0.50727.3053"), DesignerCategory("code"), DebuggerStepThrough, Serializable, XmlType(Namespace="http://tempuri.org/"), XmlInclude(typeof(DataForLogin)), XmlInclude(typeof(ExtendedFieldProxy)), XmlInclude(typeof(PassportInfoProxy)), XmlInclude(typeof(StringKeyValueProxy)), XmlInclude(typeof(UnreadNotifiesProxy)), XmlInclude(typeof(UserExtendedValueProxy)), XmlInclude(typeof(UserProxy))]
    public class ProxyBase
    {
        public ProxyBase()
        {
        }
    }
}
