/*
 * Defines a SOAP client for four passport operations and the data types they exchange. Each
 * operation method passes its arguments to SoapHttpClientProtocol.Invoke in declared order and
 * casts the returned array back. Every method sends the ClientInfoHeadValue header, so the header
 * set on an instance goes with each of its calls. XmlInclude makes ProxyBase known to the XML
 * serializer for this binding.
 */
namespace QuanoMex.Passport.ClientKit.PassportServerInterface
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [DesignerCategory("code"), DebuggerStepThrough, WebServiceBinding(Name="ServiceSoap", Namespace="http://tempuri.org/"), XmlInclude(typeof(ProxyBase))]
    public class Service : SoapHttpClientProtocol
    {
        private ClientInfoHead clientInfoHeadValueField;

        public ClientInfoHead ClientInfoHeadValue
        {
            get { return clientInfoHeadValueField; }
            set { clientInfoHeadValueField = value; }
        }

        /// <summary>
        /// The attribute names the property by string, so renaming ClientInfoHeadValue without
        /// changing these strings stops the header from being bound.
        /// </summary>
        [SoapHeader("ClientInfoHeadValue")]
        [SoapDocumentMethod("http://tempuri.org/User_Login")]
        public APIResult User_Login(string account, bool useUsername, string password, string ip, out DataForLogin userData, out string cookie)
        {
            // Invoke's array holds the return value first, then the out parameters in declaration
            // order: results[1] is userData and results[2] is the ticket cookie.
            object[] results = Invoke("User_Login", new object[] { account, useUsername, password, ip });
            userData = (DataForLogin)results[1];
            cookie = (string)results[2];
            return (APIResult)results[0];
        }

        [SoapHeader("ClientInfoHeadValue")]
        [SoapDocumentMethod("http://tempuri.org/User_ValidateTicket")]
        public UserProxy User_ValidateTicket(string ticket)
        {
            object[] results = Invoke("User_ValidateTicket", new object[] { ticket });
            return (UserProxy)results[0];
        }

        [SoapHeader("ClientInfoHeadValue")]
        [SoapDocumentMethod("http://tempuri.org/User_UpdateUserPB")]
        public APIResult User_UpdateUserPB(int userID, string sn, string subject, int point, string remarks, byte status)
        {
            // Status travels as a byte; Program passes 0 and the subject "example".
            object[] results = Invoke("User_UpdateUserPB", new object[] { userID, sn, subject, point, remarks, status });
            return (APIResult)results[0];
        }

        [SoapHeader("ClientInfoHeadValue")]
        [SoapDocumentMethod("http://tempuri.org/User_RealNameAuthentic")]
        public bool User_RealNameAuthentic(int userID, string realName, string idNumber, string area)
        {
            object[] results = Invoke("User_RealNameAuthentic", new object[] { userID, realName, idNumber, area });
            return (bool)results[0];
        }
    }

    /// <summary>
    /// Because it derives from SoapHeader, it is serialized into the envelope's header rather than
    /// the body.
    /// </summary>
    [Serializable, XmlType(Namespace="http://tempuri.org/"), XmlRoot(Namespace="http://tempuri.org/", IsNullable=false)]
    public class ClientInfoHead : SoapHeader
    {
        public int ClientID;
        public string AccessKey;
    }

    /// <summary>
    /// Returned by login and point updates; Program ignores both return values.
    /// </summary>
    [Serializable, XmlType(Namespace="http://tempuri.org/")]
    public class APIResult
    {
        public string SecurityKey;
    }

    /// <summary>
    /// Returned by ticket validation. Program prints Points comma-joined, and the tests expect the
    /// three avatar URL fields to be prefixed with a base URL.
    /// </summary>
    [Serializable, XmlType(Namespace="http://tempuri.org/")]
    public class UserProxy : ProxyBase
    {
        public string SecurityKey;
        public int UserID;
        public string Email;
        public string Realname;
        public string MobilePhone;
        public string Gender;
        public DateTime Birthdat;
        public string AvatarSrc;
        public string AvatarUrl_24px;
        public string AvatarUrl_48px;
        public string AvatarUrl_120px;
        public int[] Points;
    }

    /// <summary>
    /// This and the following proxy types declare no members of their own; any data they carry
    /// comes from ProxyBase.
    /// </summary>
    [Serializable, XmlType(Namespace="http://tempuri.org/")]
    public class DataForLogin : ProxyBase { }

    [Serializable, XmlType(Namespace="http://tempuri.org/")]
    public class ExtendedFieldProxy : ProxyBase { }

    [Serializable, XmlType(Namespace="http://tempuri.org/")]
    public class PassportInfoProxy : ProxyBase { }

    [Serializable, XmlType(Namespace="http://tempuri.org/")]
    public class StringKeyValueProxy : ProxyBase { }

    [Serializable, XmlType(Namespace="http://tempuri.org/")]
    public class UnreadNotifiesProxy : ProxyBase { }

    [Serializable, XmlType(Namespace="http://tempuri.org/")]
    public class UserExtendedValueProxy : ProxyBase { }
}
