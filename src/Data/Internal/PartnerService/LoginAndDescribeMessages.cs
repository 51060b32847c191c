/*
 * WCF message contracts for the login, describeSObject, describeSObjects, describeGlobal and
 * describeDataCategoryGroups operations, with one request class and one response class per
 * operation. IsWrapped places the body members inside a wrapper element named by WrapperName in
 * the partner namespace. Fields marked MessageHeader travel in the SOAP header, and
 * MessageBodyMember fields travel in the body in Order sequence. Every describe request carries a
 * SessionHeader, while login carries a LoginScopeHeader instead; every describe response returns a
 * LimitInfoHeader next to its result. Each class has a parameterless constructor for the
 * serializer and a constructor that assigns every field.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ServiceModel;

namespace Devart.Data.Internal.PartnerService {

    /// <summary>
    /// The login request has no SessionHeader. The scope header and call options go in the header,
    /// and the credentials go in the body.
    /// </summary>
    [MessageContractAttribute(WrapperName = "login", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class loginRequest {

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public LoginScopeHeader LoginScopeHeader;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public CallOptions CallOptions;

        /// <summary>
        /// Order 0 for username and Order 1 for password fix the element sequence inside the login
        /// wrapper.
        /// </summary>
        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order = 0)]
        public string username;

        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order = 1)]
        public string password;

        /// <summary>
        /// Leaves every field null. The message serializer needs this constructor to create the
        /// object before it fills the fields.
        /// </summary>
        public loginRequest() {
        }

        /// <summary>
        /// Assigns each argument straight to its field and does no validation, so null arguments
        /// stay null.
        /// </summary>
        public loginRequest(LoginScopeHeader LoginScopeHeader, CallOptions CallOptions, string username, string password) {
            this.LoginScopeHeader = LoginScopeHeader;
            this.CallOptions = CallOptions;
            this.username = username;
            this.password = password;
        }
    }

    /// <summary>
    /// The login response declares no LimitInfoHeader, unlike the describe responses, and carries
    /// only the LoginResult.
    /// </summary>
    [MessageContractAttribute(WrapperName = "loginResponse", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class loginResponse {

        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order = 0)]
        public Devart.Data.Internal.PartnerService.LoginResult result;

        public loginResponse() {
        }

        public loginResponse(Devart.Data.Internal.PartnerService.LoginResult result) {
            this.result = result;
        }
    }

    [MessageContractAttribute(WrapperName = "describeSObject", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class describeSObjectRequest {

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public SessionHeader SessionHeader;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public CallOptions CallOptions;

        /// <summary>
        /// Each array entry is written as a packageVersions element inside the header, and entries
        /// are not marked nillable. The XmlArrayItem and XmlElement attributes in this file shape
        /// the XML only when the contract is serialized with XmlSerializer.
        /// </summary>
        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        [XmlArrayItem("packageVersions", IsNullable = false)]
        public PackageVersion[] PackageVersionHeader;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions;

        /// <summary>
        /// The single object name being described. describeSObjects sends an array of names
        /// instead.
        /// </summary>
        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order = 0)]
        public string sObjectType;

        public describeSObjectRequest() {
        }

        public describeSObjectRequest(SessionHeader SessionHeader, CallOptions CallOptions, PackageVersion[] PackageVersionHeader, Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions, string sObjectType) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.LocaleOptions = LocaleOptions;
            this.sObjectType = sObjectType;
        }
    }

    [MessageContractAttribute(WrapperName = "describeSObjectResponse", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class describeSObjectResponse {

        /// <summary>
        /// Limit information returned in the response header, with one limitInfo element per array
        /// entry.
        /// </summary>
        [XmlArrayItem("limitInfo", IsNullable = false)]
        [MessageHeader(Namespace="urn:partner.soap.sforce.com")]
        public LimitInfo[] LimitInfoHeader;

        /// <summary>
        /// IsNullable makes a null result serialize as an element marked xsi:nil rather than being
        /// left out.
        /// </summary>
        [XmlElement(IsNullable=true)]
        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order=0)]
        public DescribeSObjectResult result;

        public describeSObjectResponse() {
        }

        public describeSObjectResponse(LimitInfo[] LimitInfoHeader, DescribeSObjectResult result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }

    [MessageContractAttribute(WrapperName = "describeSObjects", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class describeSObjectsRequest {

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public SessionHeader SessionHeader;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public CallOptions CallOptions;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        [XmlArrayItem("packageVersions", IsNullable = false)]
        public PackageVersion[] PackageVersionHeader;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions;

        /// <summary>
        /// XmlElement with an explicit name flattens the array into repeated sibling elements with
        /// no wrapper. For example, {"Account", "Contact"} becomes two sObjectType elements in the
        /// body.
        /// </summary>
        [XmlElement("sObjectType")]
        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order=0)]
        public string[] sObjectType;

        public describeSObjectsRequest() {
        }

        /// <summary>
        /// Stores the caller's arrays by reference, so changing an array after construction changes
        /// what this request will send.
        /// </summary>
        public describeSObjectsRequest(SessionHeader SessionHeader, CallOptions CallOptions, PackageVersion[] PackageVersionHeader, Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions, string[] sObjectType) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.LocaleOptions = LocaleOptions;
            this.sObjectType = sObjectType;
        }
    }

    [MessageContractAttribute(WrapperName = "describeSObjectsResponse", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class describeSObjectsResponse {

        [XmlArrayItem("limitInfo", IsNullable = false)]
        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public LimitInfo[] LimitInfoHeader;

        /// <summary>
        /// Repeated result elements, one per array entry. IsNullable lets a null entry still
        /// produce an element marked xsi:nil.
        /// </summary>
        [XmlElement("result", IsNullable=true)]
        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order=0)]
        public DescribeSObjectResult[] result;

        public describeSObjectsResponse() {
        }

        public describeSObjectsResponse(LimitInfo[] LimitInfoHeader, DescribeSObjectResult[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }

    /// <summary>
    /// describeGlobal sends only headers. It has no LocaleOptions and no body members, so the
    /// wrapper element is empty.
    /// </summary>
    [MessageContractAttribute(WrapperName = "describeGlobal", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class describeGlobalRequest {

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public SessionHeader SessionHeader;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public CallOptions CallOptions;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        [XmlArrayItem("packageVersions", IsNullable = false)]
        public PackageVersion[] PackageVersionHeader;

        public describeGlobalRequest() {
        }

        public describeGlobalRequest(SessionHeader SessionHeader, CallOptions CallOptions, PackageVersion[] PackageVersionHeader) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
        }
    }

    [MessageContractAttribute(WrapperName = "describeGlobalResponse", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class describeGlobalResponse {

        [XmlArrayItem("limitInfo", IsNullable = false)]
        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public LimitInfo[] LimitInfoHeader;

        /// <summary>
        /// One DescribeGlobalResult rather than an array. Without IsNullable, a null result is not
        /// written as a nil element.
        /// </summary>
        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order=0)]
        public DescribeGlobalResult result;

        public describeGlobalResponse() {
        }

        public describeGlobalResponse(LimitInfo[] LimitInfoHeader, DescribeGlobalResult result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }

    /// <summary>
    /// Same header and body layout as describeSObjectsRequest, including the flattened sObjectType
    /// array.
    /// </summary>
    [MessageContractAttribute(WrapperName = "describeDataCategoryGroups", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class describeDataCategoryGroupsRequest {

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public SessionHeader SessionHeader;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public CallOptions CallOptions;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        [XmlArrayItem("packageVersions", IsNullable = false)]
        public PackageVersion[] PackageVersionHeader;

        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions;

        [XmlElement("sObjectType")]
        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order=0)]
        public string[] sObjectType;

        public describeDataCategoryGroupsRequest() {
        }

        public describeDataCategoryGroupsRequest(SessionHeader SessionHeader, CallOptions CallOptions, PackageVersion[] PackageVersionHeader, Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions, string[] sObjectType) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.LocaleOptions = LocaleOptions;
            this.sObjectType = sObjectType;
        }
    }

    [MessageContractAttribute(WrapperName = "describeDataCategoryGroupsResponse", WrapperNamespace = "urn:partner.soap.sforce.com", IsWrapped = true)]
    [DebuggerStepThrough()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class describeDataCategoryGroupsResponse {

        [XmlArrayItem("limitInfo", IsNullable = false)]
        [MessageHeader(Namespace = "urn:partner.soap.sforce.com")]
        public LimitInfo[] LimitInfoHeader;

        /// <summary>
        /// Unlike describeSObjectsResponse, this result element is not declared nillable, so null
        /// array entries are not marked xsi:nil.
        /// </summary>
        [XmlElement("result")]
        [MessageBodyMember(Namespace = "urn:partner.soap.sforce.com", Order=0)]
        public DescribeDataCategoryGroupResult[] result;

        public describeDataCategoryGroupsResponse() {
        }

        public describeDataCategoryGroupsResponse(LimitInfo[] LimitInfoHeader, DescribeDataCategoryGroupResult[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
}
