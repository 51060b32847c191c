using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System;

namespace Devart.Data.Internal.PartnerService
{
	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class DescribeQuickActionResult : object, System.ComponentModel.INotifyPropertyChanged
    {

        private ShareAccessLevel? accessLevelRequiredField;

        private string actionEnumOrIdField;

        private string canvasApplicationIdField;

        private string canvasApplicationNameField;

        private DescribeColor[] colorsField;

        private string contextSobjectTypeField;

        private DescribeQuickActionDefaultValue[] defaultValuesField;

        private string flowDevNameField;

        private string flowRecordIdVarField;

        private int? heightField;

        private string iconNameField;

        private string iconUrlField;

        private DescribeIcon[] iconsField;

        private string labelField;

        private DescribeLayoutSection layoutField;

        private string lightningComponentBundleIdField;

        private string lightningComponentBundleNameField;

        private string lightningComponentQualifiedNameField;

        private string lightningWebComponentBundleIdField;

        private string lightningWebComponentBundleNameField;

        private string lightningWebComponentQualifiedNameField;

        private string miniIconUrlField;

        private string mobileExtensionIdField;

        private string nameField;

        private DescribeQuickActionParameter[] parametersField;

        private bool showQuickActionLcHeaderField;

        private bool showQuickActionVfHeaderField;

        private string targetParentFieldField;

        private string targetRecordTypeIdField;

        private string targetSobjectTypeField;

        private string typeField;

        private string visualforcePageNameField;

        private string visualforcePageUrlField;

        private int? widthField;

        [XmlElement(IsNullable = true, Order = 0)]
        public ShareAccessLevel? accessLevelRequired
        {
            get
            {
                return this.accessLevelRequiredField;
            }
            set
            {
                this.accessLevelRequiredField = value;
                this.RaisePropertyChanged("accessLevelRequired");
            }
        }

        [XmlElement(Order = 1)]
        public string actionEnumOrId
        {
            get
            {
                return this.actionEnumOrIdField;
            }
            set
            {
                this.actionEnumOrIdField = value;
                this.RaisePropertyChanged("actionEnumOrId");
            }
        }

        [XmlElement(IsNullable = true, Order = 2)]
        public string canvasApplicationId
        {
            get
            {
                return this.canvasApplicationIdField;
            }
            set
            {
                this.canvasApplicationIdField = value;
                this.RaisePropertyChanged("canvasApplicationId");
            }
        }

        [XmlElement(IsNullable = true, Order = 3)]
        public string canvasApplicationName
        {
            get
            {
                return this.canvasApplicationNameField;
            }
            set
            {
                this.canvasApplicationNameField = value;
                this.RaisePropertyChanged("canvasApplicationName");
            }
        }

        [XmlElement("colors", Order = 4)]
        public DescribeColor[] colors
        {
            get
            {
                return this.colorsField;
            }
            set
            {
                this.colorsField = value;
                this.RaisePropertyChanged("colors");
            }
        }

        [XmlElement(IsNullable = true, Order = 5)]
        public string contextSobjectType
        {
            get
            {
                return this.contextSobjectTypeField;
            }
            set
            {
                this.contextSobjectTypeField = value;
                this.RaisePropertyChanged("contextSobjectType");
            }
        }

        [XmlElement("defaultValues", IsNullable = true, Order=6)]
        public DescribeQuickActionDefaultValue[] defaultValues
        {
            get
            {
                return this.defaultValuesField;
            }
            set
            {
                this.defaultValuesField = value;
                this.RaisePropertyChanged("defaultValues");
            }
        }

        [XmlElement(IsNullable = true, Order = 7)]
        public string flowDevName
        {
            get
            {
                return this.flowDevNameField;
            }
            set
            {
                this.flowDevNameField = value;
                this.RaisePropertyChanged("flowDevName");
            }
        }

        [XmlElement(IsNullable = true, Order = 8)]
        public string flowRecordIdVar
        {
            get
            {
                return this.flowRecordIdVarField;
            }
            set
            {
                this.flowRecordIdVarField = value;
                this.RaisePropertyChanged("flowRecordIdVar");
            }
        }

        [XmlElement(IsNullable = true, Order = 9)]
        public int? height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
                this.RaisePropertyChanged("height");
            }
        }

        [XmlElement(IsNullable = true, Order = 10)]
        public string iconName
        {
            get
            {
                return this.iconNameField;
            }
            set
            {
                this.iconNameField = value;
                this.RaisePropertyChanged("iconName");
            }
        }

        [XmlElement(IsNullable = true, Order = 11)]
        public string iconUrl
        {
            get
            {
                return this.iconUrlField;
            }
            set
            {
                this.iconUrlField = value;
                this.RaisePropertyChanged("iconUrl");
            }
        }

        [XmlElement("icons", Order = 12)]
        public DescribeIcon[] icons
        {
            get
            {
                return this.iconsField;
            }
            set
            {
                this.iconsField = value;
                this.RaisePropertyChanged("icons");
            }
        }

        [XmlElement(Order = 13)]
        public string label
        {
            get
            {
                return this.labelField;
            }
            set
            {
                this.labelField = value;
                this.RaisePropertyChanged("label");
            }
        }

        [XmlElement(IsNullable = true, Order = 14)]
        public DescribeLayoutSection layout
        {
            get
            {
                return this.layoutField;
            }
            set
            {
                this.layoutField = value;
                this.RaisePropertyChanged("layout");
            }
        }

        [XmlElement(IsNullable = true, Order = 15)]
        public string lightningComponentBundleId
        {
            get
            {
                return this.lightningComponentBundleIdField;
            }
            set
            {
                this.lightningComponentBundleIdField = value;
                this.RaisePropertyChanged("lightningComponentBundleId");
            }
        }

        [XmlElement(IsNullable = true, Order = 16)]
        public string lightningComponentBundleName
        {
            get
            {
                return this.lightningComponentBundleNameField;
            }
            set
            {
                this.lightningComponentBundleNameField = value;
                this.RaisePropertyChanged("lightningComponentBundleName");
            }
        }

        [XmlElement(IsNullable = true, Order = 17)]
        public string lightningComponentQualifiedName
        {
            get
            {
                return this.lightningComponentQualifiedNameField;
            }
            set
            {
                this.lightningComponentQualifiedNameField = value;
                this.RaisePropertyChanged("lightningComponentQualifiedName");
            }
        }

        [XmlElement(IsNullable = true, Order = 18)]
        public string lightningWebComponentBundleId
        {
            get
            {
                return this.lightningWebComponentBundleIdField;
            }
            set
            {
                this.lightningWebComponentBundleIdField = value;
                this.RaisePropertyChanged("lightningWebComponentBundleId");
            }
        }

        [XmlElement(IsNullable = true, Order = 19)]
        public string lightningWebComponentBundleName
        {
            get
            {
                return this.lightningWebComponentBundleNameField;
            }
            set
            {
                this.lightningWebComponentBundleNameField = value;
                this.RaisePropertyChanged("lightningWebComponentBundleName");
            }
        }

        [XmlElement(IsNullable = true, Order = 20)]
        public string lightningWebComponentQualifiedName
        {
            get
            {
                return this.lightningWebComponentQualifiedNameField;
            }
            set
            {
                this.lightningWebComponentQualifiedNameField = value;
                this.RaisePropertyChanged("lightningWebComponentQualifiedName");
            }
        }

        [XmlElement(IsNullable = true, Order = 21)]
        public string miniIconUrl
        {
            get
            {
                return this.miniIconUrlField;
            }
            set
            {
                this.miniIconUrlField = value;
                this.RaisePropertyChanged("miniIconUrl");
            }
        }

        [XmlElement(IsNullable = true, Order = 22)]
        public string mobileExtensionId
        {
            get
            {
                return this.mobileExtensionIdField;
            }
            set
            {
                this.mobileExtensionIdField = value;
                this.RaisePropertyChanged("mobileExtensionId");
            }
        }

        [XmlElement(Order = 23)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }

        [XmlElement("parameters", IsNullable = true, Order=24)]
        public DescribeQuickActionParameter[] parameters
        {
            get
            {
                return this.parametersField;
            }
            set
            {
                this.parametersField = value;
                this.RaisePropertyChanged("parameters");
            }
        }

        [XmlElement(Order = 25)]
        public bool showQuickActionLcHeader
        {
            get
            {
                return this.showQuickActionLcHeaderField;
            }
            set
            {
                this.showQuickActionLcHeaderField = value;
                this.RaisePropertyChanged("showQuickActionLcHeader");
            }
        }

        [XmlElement(Order = 26)]
        public bool showQuickActionVfHeader
        {
            get
            {
                return this.showQuickActionVfHeaderField;
            }
            set
            {
                this.showQuickActionVfHeaderField = value;
                this.RaisePropertyChanged("showQuickActionVfHeader");
            }
        }

        [XmlElement(IsNullable = true, Order = 27)]
        public string targetParentField
        {
            get
            {
                return this.targetParentFieldField;
            }
            set
            {
                this.targetParentFieldField = value;
                this.RaisePropertyChanged("targetParentField");
            }
        }

        [XmlElement(IsNullable = true, Order = 28)]
        public string targetRecordTypeId
        {
            get
            {
                return this.targetRecordTypeIdField;
            }
            set
            {
                this.targetRecordTypeIdField = value;
                this.RaisePropertyChanged("targetRecordTypeId");
            }
        }

        [XmlElement(IsNullable = true, Order = 29)]
        public string targetSobjectType
        {
            get
            {
                return this.targetSobjectTypeField;
            }
            set
            {
                this.targetSobjectTypeField = value;
                this.RaisePropertyChanged("targetSobjectType");
            }
        }

        [XmlElement(Order = 30)]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }

        [XmlElement(IsNullable = true, Order = 31)]
        public string visualforcePageName
        {
            get
            {
                return this.visualforcePageNameField;
            }
            set
            {
                this.visualforcePageNameField = value;
                this.RaisePropertyChanged("visualforcePageName");
            }
        }

        [XmlElement(IsNullable = true, Order = 32)]
        public string visualforcePageUrl
        {
            get
            {
                return this.visualforcePageUrlField;
            }
            set
            {
                this.visualforcePageUrlField = value;
                this.RaisePropertyChanged("visualforcePageUrl");
            }
        }

        [XmlElement(IsNullable = true, Order = 33)]
        public int? width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
                this.RaisePropertyChanged("width");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class DescribeQuickActionDefaultValue : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string defaultValueField;

        private string fieldField;

        [XmlElement(IsNullable = true, Order = 0)]
        public string defaultValue
        {
            get
            {
                return this.defaultValueField;
            }
            set
            {
                this.defaultValueField = value;
                this.RaisePropertyChanged("defaultValue");
            }
        }

        [XmlElement(Order = 1)]
        public string field
        {
            get
            {
                return this.fieldField;
            }
            set
            {
                this.fieldField = value;
                this.RaisePropertyChanged("field");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class DescribeQuickActionParameter : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string parameterNameField;

        private QuickActionParameterType parameterTypeField;

        private string parameterValueField;

        [XmlElement(Order = 0)]
        public string parameterName
        {
            get
            {
                return this.parameterNameField;
            }
            set
            {
                this.parameterNameField = value;
                this.RaisePropertyChanged("parameterName");
            }
        }

        [XmlElement(Order = 1)]
        public QuickActionParameterType parameterType
        {
            get
            {
                return this.parameterTypeField;
            }
            set
            {
                this.parameterTypeField = value;
                this.RaisePropertyChanged("parameterType");
            }
        }

        [XmlElement(Order = 2)]
        public string parameterValue
        {
            get
            {
                return this.parameterValueField;
            }
            set
            {
                this.parameterValueField = value;
                this.RaisePropertyChanged("parameterValue");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class DescribeAvailableQuickActionResult : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string actionEnumOrIdField;

        private string labelField;

        private string nameField;

        private string typeField;

        [XmlElement(Order = 0)]
        public string actionEnumOrId
        {
            get
            {
                return this.actionEnumOrIdField;
            }
            set
            {
                this.actionEnumOrIdField = value;
                this.RaisePropertyChanged("actionEnumOrId");
            }
        }

        [XmlElement(Order = 1)]
        public string label
        {
            get
            {
                return this.labelField;
            }
            set
            {
                this.labelField = value;
                this.RaisePropertyChanged("label");
            }
        }

        [XmlElement(Order = 2)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }

        [XmlElement(Order = 3)]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class QuickActionTemplateResult : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string contextIdField;

        private sObject defaultValueFormulasField;

        private sObject defaultValuesField;

        private Error[] errorsField;

        private bool successField;

        [XmlElement(IsNullable = true, Order = 0)]
        public string contextId
        {
            get
            {
                return this.contextIdField;
            }
            set
            {
                this.contextIdField = value;
                this.RaisePropertyChanged("contextId");
            }
        }

        [XmlElement(IsNullable = true, Order = 1)]
        public sObject defaultValueFormulas
        {
            get
            {
                return this.defaultValueFormulasField;
            }
            set
            {
                this.defaultValueFormulasField = value;
                this.RaisePropertyChanged("defaultValueFormulas");
            }
        }

        [XmlElement(IsNullable = true, Order = 2)]
        public sObject defaultValues
        {
            get
            {
                return this.defaultValuesField;
            }
            set
            {
                this.defaultValuesField = value;
                this.RaisePropertyChanged("defaultValues");
            }
        }

        [XmlElement("errors", Order = 3)]
        public Error[] errors
        {
            get
            {
                return this.errorsField;
            }
            set
            {
                this.errorsField = value;
                this.RaisePropertyChanged("errors");
            }
        }

        [XmlElement(Order = 4)]
        public bool success
        {
            get
            {
                return this.successField;
            }
            set
            {
                this.successField = value;
                this.RaisePropertyChanged("success");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class DescribeVisualForceResult : object, System.ComponentModel.INotifyPropertyChanged
    {

        private string domainField;

        [XmlElement(Order = 0)]
        public string domain
        {
            get
            {
                return this.domainField;
            }
            set
            {
                this.domainField = value;
                this.RaisePropertyChanged("domain");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class FindDuplicatesResult : object, System.ComponentModel.INotifyPropertyChanged
    {

        private DuplicateResult[] duplicateResultsField;

        private Error[] errorsField;

        private bool successField;

        [XmlElement("duplicateResults", Order = 0)]
        public DuplicateResult[] duplicateResults
        {
            get
            {
                return this.duplicateResultsField;
            }
            set
            {
                this.duplicateResultsField = value;
                this.RaisePropertyChanged("duplicateResults");
            }
        }

        [XmlElement("errors", Order = 1)]
        public Error[] errors
        {
            get
            {
                return this.errorsField;
            }
            set
            {
                this.errorsField = value;
                this.RaisePropertyChanged("errors");
            }
        }

        [XmlElement(Order = 2)]
        public bool success
        {
            get
            {
                return this.successField;
            }
            set
            {
                this.successField = value;
                this.RaisePropertyChanged("success");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class DescribeNounResult : object, System.ComponentModel.INotifyPropertyChanged
    {

        private NameCaseValue[] caseValuesField;

        private string developerNameField;

        private Gender? genderField;

        private string nameField;

        private string pluralAliasField;

        private StartsWith? startsWithField;

        [XmlElement("caseValues", Order = 0)]
        public NameCaseValue[] caseValues
        {
            get
            {
                return this.caseValuesField;
            }
            set
            {
                this.caseValuesField = value;
                this.RaisePropertyChanged("caseValues");
            }
        }

        [XmlElement(Order = 1)]
        public string developerName
        {
            get
            {
                return this.developerNameField;
            }
            set
            {
                this.developerNameField = value;
                this.RaisePropertyChanged("developerName");
            }
        }

        [XmlElement(IsNullable = true, Order = 2)]
        public Gender? gender
        {
            get
            {
                return this.genderField;
            }
            set
            {
                this.genderField = value;
                this.RaisePropertyChanged("gender");
            }
        }

        [XmlElement(Order = 3)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }

        [XmlElement(IsNullable = true, Order = 4)]
        public string pluralAlias
        {
            get
            {
                return this.pluralAliasField;
            }
            set
            {
                this.pluralAliasField = value;
                this.RaisePropertyChanged("pluralAlias");
            }
        }

        [XmlElement(IsNullable = true, Order = 5)]
        public StartsWith? startsWith
        {
            get
            {
                return this.startsWithField;
            }
            set
            {
                this.startsWithField = value;
                this.RaisePropertyChanged("startsWith");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[GeneratedCode("System.Xml", "4.8.9037.0")]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[Serializable]
    [XmlType(Namespace = "urn:partner.soap.sforce.com")]
	public class NameCaseValue : object, System.ComponentModel.INotifyPropertyChanged
    {

        private Article? articleField;

        private CaseType? caseTypeField;

        private GrammaticalNumber? numberField;

        private Possessive? possessiveField;

        private string valueField;

        [XmlElement(IsNullable = true, Order = 0)]
        public Article? article
        {
            get
            {
                return this.articleField;
            }
            set
            {
                this.articleField = value;
                this.RaisePropertyChanged("article");
            }
        }

        [XmlElement(IsNullable = true, Order = 1)]
        public CaseType? caseType
        {
            get
            {
                return this.caseTypeField;
            }
            set
            {
                this.caseTypeField = value;
                this.RaisePropertyChanged("caseType");
            }
        }

        [XmlElement(IsNullable = true, Order = 2)]
        public GrammaticalNumber? number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
                this.RaisePropertyChanged("number");
            }
        }

        [XmlElement(IsNullable = true, Order = 3)]
        public Possessive? possessive
        {
            get
            {
                return this.possessiveField;
            }
            set
            {
                this.possessiveField = value;
                this.RaisePropertyChanged("possessive");
            }
        }

        [XmlElement(IsNullable = true, Order = 4)]
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
                this.RaisePropertyChanged("value");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			var propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
