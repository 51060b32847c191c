/*
 * Fault detail types that XML serialization maps from the fault namespace, each derived from
 * ApiFault. Most add no members, so only the class chosen during deserialization tells one fault
 * from another. ApiQueryFault adds a row and column position, and its four subclasses inherit
 * both. Every setter here stores its value first and then raises a change notification through
 * RaisePropertyChanged, which is inherited rather than declared in this file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Devart.Data.Internal.PartnerService
{
    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class UnexpectedErrorFault : ApiFault
    {
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class InvalidIdFault : ApiFault
    {
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class InvalidOldPasswordFault : ApiFault
    {
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class InvalidNewPasswordFault : ApiFault
    {
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class InvalidQueryLocatorFault : ApiFault
    {
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class LoginFault : ApiFault
    {
    }

    /// <summary>
    /// The XmlInclude list lets the serializer accept any of the four query fault subclasses where
    /// an ApiQueryFault is expected. A new subclass left off this list would not be recognized in
    /// that position.
    /// </summary>
    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlInclude(typeof(MalformedSearchFault))]
    [XmlInclude(typeof(MalformedQueryFault))]
    [XmlInclude(typeof(InvalidSObjectFault))]
    [XmlInclude(typeof(InvalidFieldFault))]
    public class ApiQueryFault : ApiFault
    {
        /// <summary>
        /// Backing value for row. As an int it reads 0 until a value is deserialized or assigned.
        /// </summary>
        private int rowField;

        private int columnField;

        /// <summary>
        /// Element orders 0 and 1 make row serialize before column, and the serializer expects that
        /// order when reading the fault.
        /// </summary>
        [XmlElement(Order = 0)]
        public int row
        {
            get
            {
                return this.rowField;
            }
            set
            {
                // The value is stored before the notification is raised, so a handler that reads
                // row gets the new value.
                this.rowField = value;
                this.RaisePropertyChanged("row");
            }
        }

        [XmlElement(Order = 1)]
        public int column
        {
            get
            {
                return this.columnField;
            }
            set
            {
                this.columnField = value;
                this.RaisePropertyChanged("column");
            }
        }
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class MalformedSearchFault : ApiQueryFault
    {
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class MalformedQueryFault : ApiQueryFault
    {
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class InvalidSObjectFault : ApiQueryFault
    {
    }

    [XmlType(Namespace = "urn:fault.partner.soap.sforce.com")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    public class InvalidFieldFault : ApiQueryFault
    {
    }
}
