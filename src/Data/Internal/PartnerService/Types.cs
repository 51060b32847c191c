using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

namespace Devart.Data.Internal.PartnerService
{
    // Data types of the operations that the engine calls, with the fields it uses. Apart from sObject
    // and the faults, members carry no Order: an ordered class loses every member after an element
    // it doesn't know, while an unordered one skips that element and reads the rest in any order.

    /// <summary>
    /// A record. The fields after Id are kept as raw elements in Any, in the order they came; the
    /// Order numbers make a second Id (a query that selects Id) land in Any, not overwrite Id.
    /// </summary>
    [XmlType(Namespace = "urn:sobject.partner.soap.sforce.com")]
    [DebuggerStepThrough]
    public class sObject
    {
        /// <summary>
        /// XmlSerializer demands an Order on every member once one has it. A new member here needs
        /// a number that keeps Id before Any.
        /// </summary>
        [XmlElement(Order = 0)]
        public string type { get; set; }

        /// <summary>
        /// Unwrapped: one fieldsToNull element per name, none when the array is null; a null entry
        /// is written as xsi:nil.
        /// </summary>
        [XmlElement("fieldsToNull", IsNullable = true, Order = 1)]
        public string[] fieldsToNull { get; set; }

        /// <summary>
        /// IsNullable makes a null Id go out as an xsi:nil element rather than being left out.
        /// </summary>
        [XmlElement(IsNullable = true, Order = 2)]
        public string Id { get; set; }

        [XmlAnyElement(Order = 3)]
        public XmlElement[] Any { get; set; }
    }

    /// <summary>
    /// Base of every partner fault; the detail element's xsi:type picks the subclass.
    /// </summary>
    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlInclude(typeof(ApiQueryFault))]
    [XmlInclude(typeof(LoginFault))]
    [XmlInclude(typeof(InvalidQueryLocatorFault))]
    [XmlInclude(typeof(InvalidNewPasswordFault))]
    [XmlInclude(typeof(InvalidOldPasswordFault))]
    [XmlInclude(typeof(InvalidIdFault))]
    [XmlInclude(typeof(UnexpectedErrorFault))]
    public class ApiFault : INotifyPropertyChanged
    {
        private ExceptionCode exceptionCodeField;

        private string exceptionMessageField;

        [XmlElement(Order = 0)]
        public ExceptionCode exceptionCode
        {
            get
            {
                return this.exceptionCodeField;
            }
            set
            {
                // Raised on every set, even when the value is unchanged.
                this.exceptionCodeField = value;
                this.RaisePropertyChanged("exceptionCode");
            }
        }

        [XmlElement(Order = 1)]
        public string exceptionMessage
        {
            get
            {
                return this.exceptionMessageField;
            }
            set
            {
                this.exceptionMessageField = value;
                this.RaisePropertyChanged("exceptionMessage");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copied to a local so that a handler removed between the test and the call cannot
            // leave a null delegate to invoke.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    // Headers

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class SessionHeader
    {
        /// <summary>
        /// A null sessionId is left out of the header rather than sent empty.
        /// </summary>
        public string sessionId { get; set; }
    }

    /// <summary>
    /// These header types have no members, so an instance goes out as an empty element.
    /// </summary>
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class LoginScopeHeader
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class CallOptions
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class QueryOptions
    {
        /// <summary>
        /// Written only when batchSizeSpecified is true, so setting batchSize alone sends nothing.
        /// XmlIgnore keeps the flag itself off the wire.
        /// </summary>
        public int batchSize { get; set; }

        [XmlIgnore]
        public bool batchSizeSpecified { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class MruHeader
    {
        /// <summary>
        /// There is no Specified flag, so updateMru is always written, as false when never set.
        /// </summary>
        public bool updateMru { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class EmailHeader
    {
        /// <summary>
        /// All three flags are always sent; one left unset goes out as false.
        /// </summary>
        public bool triggerAutoResponseEmail { get; set; }

        public bool triggerOtherEmail { get; set; }

        public bool triggerUserEmail { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class AssignmentRuleHeader
    {
        [XmlElement(IsNullable = true)]
        public string assignmentRuleId { get; set; }

        /// <summary>
        /// A null here goes out as xsi:nil rather than being omitted.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public bool? useDefaultRule { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class AllOrNoneHeader
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class AllowFieldTruncationHeader
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DisableFeedTrackingHeader
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class StreamingEnabledHeader
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DuplicateRuleHeader
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class LocaleOptions
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DebuggingHeader
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DebuggingInfo
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class PackageVersion
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class LimitInfo
    {
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class UserTerritoryDeleteHeader
    {
    }

    // login, getUserInfo

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class LoginResult
    {
        /// <summary>
        /// A missing or nil serverUrl reads as null; the second client is built from this value.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string serverUrl { get; set; }

        [XmlElement(IsNullable = true)]
        public string sessionId { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class GetUserInfoResult
    {
        public string organizationId { get; set; }

        public string organizationName { get; set; }

        public string userEmail { get; set; }

        public string userFullName { get; set; }

        public string userId { get; set; }

        public string userName { get; set; }
    }

    // describeGlobal, describeSObject(s)

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DescribeGlobalResult
    {
        /// <summary>
        /// Unwrapped array: with no sobjects elements it stays null, not empty. The same holds for
        /// every unwrapped array in this file.
        /// </summary>
        [XmlElement("sobjects")]
        public DescribeGlobalSObjectResult[] sobjects { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DescribeGlobalSObjectResult
    {
        public bool createable { get; set; }

        public bool custom { get; set; }

        public bool deletable { get; set; }

        public string name { get; set; }

        public bool queryable { get; set; }

        public bool replicateable { get; set; }

        public bool updateable { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DescribeSObjectResult
    {
        [XmlElement("childRelationships")]
        public ChildRelationship[] childRelationships { get; set; }

        /// <summary>
        /// A nil fields element reads as a null entry, so callers can meet nulls inside the array
        /// as well as a null array.
        /// </summary>
        [XmlElement("fields", IsNullable = true)]
        public Field[] fields { get; set; }

        public string name { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class ChildRelationship
    {
        public bool cascadeDelete { get; set; }

        public string childSObject { get; set; }

        public string field { get; set; }

        [XmlElement("junctionIdListNames", IsNullable = true)]
        public string[] junctionIdListNames { get; set; }

        [XmlElement(IsNullable = true)]
        public string relationshipName { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class Field
    {
        public bool autoNumber { get; set; }

        public bool calculated { get; set; }

        public bool cascadeDelete { get; set; }

        public bool caseSensitive { get; set; }

        public bool createable { get; set; }

        public bool custom { get; set; }

        [XmlElement(IsNullable = true)]
        public string defaultValueFormula { get; set; }

        public bool defaultedOnCreate { get; set; }

        public bool dependentPicklist { get; set; }

        public bool deprecatedAndHidden { get; set; }

        public bool displayLocationInDecimal { get; set; }

        public bool externalId { get; set; }

        public bool filterable { get; set; }

        public bool groupable { get; set; }

        public bool htmlFormatted { get; set; }

        public bool idLookup { get; set; }

        public string label { get; set; }

        /// <summary>
        /// Missing int elements read as 0, so a length, precision or scale of 0 may also mean the
        /// element was absent.
        /// </summary>
        public int length { get; set; }

        public string name { get; set; }

        public bool nameField { get; set; }

        public bool namePointing { get; set; }

        public bool nillable { get; set; }

        public bool permissionable { get; set; }

        [XmlElement("picklistValues", IsNullable = true)]
        public PicklistEntry[] picklistValues { get; set; }

        public int precision { get; set; }

        [XmlElement("referenceTo", IsNullable = true)]
        public string[] referenceTo { get; set; }

        [XmlElement(IsNullable = true)]
        public string relationshipName { get; set; }

        public bool restrictedDelete { get; set; }

        public bool restrictedPicklist { get; set; }

        public int scale { get; set; }

        public bool sortable { get; set; }

        /// <summary>
        /// A type value not named in fieldType fails the whole describe reply with an
        /// InvalidOperationException.
        /// </summary>
        public fieldType type { get; set; }

        public bool unique { get; set; }

        public bool updateable { get; set; }

        public bool writeRequiresMasterRead { get; set; }
    }

    /// <summary>
    /// In the WSDL's order: the numbers are stored as NativeType and tested as such (id is 13,
    /// location 21, address 22).
    /// </summary>
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public enum fieldType
    {
        /// <summary>
        /// @ only escapes the C# keyword; the XML names are string, int, double and long.
        /// </summary>
        @string,
        picklist,
        multipicklist,
        combobox,
        reference,
        base64,
        boolean,
        currency,
        textarea,
        @int,
        @double,
        percent,
        phone,
        id,
        date,
        datetime,
        time,
        url,
        email,
        encryptedstring,
        datacategorygroupreference,
        location,
        address,
        anyType,
        complexvalue,
        @long,
        /// <summary>
        /// New values go after json, because inserting one earlier renumbers every later value
        /// already stored as NativeType.
        /// </summary>
        json,
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class PicklistEntry
    {
        public bool defaultValue { get; set; }

        public string value { get; set; }
    }

    // query, queryAll, queryMore, retrieve

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class QueryResult
    {
        public bool done { get; set; }

        /// <summary>
        /// While done is false, queryLocator carries the cursor to pass to queryMore.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string queryLocator { get; set; }

        [XmlElement("records", IsNullable = true)]
        public sObject[] records { get; set; }

        public int size { get; set; }
    }

    // create, update, upsert, delete

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class Error
    {
        [XmlElement("fields")]
        public string[] fields { get; set; }

        public string message { get; set; }

        public StatusCode statusCode { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class SaveResult
    {
        [XmlElement("errors")]
        public Error[] errors { get; set; }

        [XmlElement(IsNullable = true)]
        public string id { get; set; }

        public bool success { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class UpsertResult
    {
        [XmlElement("errors")]
        public Error[] errors { get; set; }

        [XmlElement(IsNullable = true)]
        public string id { get; set; }

        public bool success { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DeleteResult
    {
        /// <summary>
        /// Unlike in SaveResult and UpsertResult, errors here accepts nil entries, which read as
        /// nulls in the array.
        /// </summary>
        [XmlElement("errors", IsNullable = true)]
        public Error[] errors { get; set; }

        [XmlElement(IsNullable = true)]
        public string id { get; set; }

        public bool success { get; set; }
    }

    // getUpdated, getDeleted

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class GetUpdatedResult
    {
        [XmlElement("ids")]
        public string[] ids { get; set; }

        /// <summary>
        /// A missing latestDateCovered reads as DateTime.MinValue.
        /// </summary>
        public DateTime latestDateCovered { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class GetDeletedResult
    {
        [XmlElement("deletedRecords")]
        public DeletedRecord[] deletedRecords { get; set; }

        public DateTime latestDateCovered { get; set; }
    }

    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
    public class DeletedRecord
    {
        public string id { get; set; }
    }
}
