namespace Devart.Data.Internal.PartnerService {
    using System.Diagnostics;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using Devart.Data.Internal.PartnerService;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeDataCategoryGroupStructuresResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeDataCategoryGroupStructuresResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlElementAttribute("result")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeDataCategoryGroupStructureResult[] result;
        
        public describeDataCategoryGroupStructuresResponse() {
        }
        
        public describeDataCategoryGroupStructuresResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeDataCategoryGroupStructureResult[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeDataCategoryGroupStructures", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeDataCategoryGroupStructuresRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions;
        
        [System.Xml.Serialization.XmlElementAttribute("pairs")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DataCategoryGroupSobjectTypePair[] pairs;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=1)]
        public bool topCategoriesOnly;
        
        public describeDataCategoryGroupStructuresRequest() {
        }
        
        public describeDataCategoryGroupStructuresRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader, Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions, Devart.Data.Internal.PartnerService.DataCategoryGroupSobjectTypePair[] pairs, bool topCategoriesOnly) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.LocaleOptions = LocaleOptions;
            this.pairs = pairs;
            this.topCategoriesOnly = topCategoriesOnly;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeDataCategoryMappingsResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeDataCategoryMappingsResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlElementAttribute("result")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeDataCategoryMappingResult[] result;
        
        public describeDataCategoryMappingsResponse() {
        }
        
        public describeDataCategoryMappingsResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeDataCategoryMappingResult[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeDataCategoryMappings", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeDataCategoryMappingsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions;
        
        public describeDataCategoryMappingsRequest() {
        }
        
        public describeDataCategoryMappingsRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader, Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.LocaleOptions = LocaleOptions;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeKnowledgeSettingsResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeKnowledgeSettingsResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.KnowledgeSettings result;
        
        public describeKnowledgeSettingsResponse() {
        }
        
        public describeKnowledgeSettingsResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.KnowledgeSettings result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeKnowledgeSettings", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeKnowledgeSettingsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions;
        
        public describeKnowledgeSettingsRequest() {
        }
        
        public describeKnowledgeSettingsRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader, Devart.Data.Internal.PartnerService.LocaleOptions LocaleOptions) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.LocaleOptions = LocaleOptions;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeAppMenuResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeAppMenuResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("appMenuItems", IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeAppMenuItem[] result;
        
        public describeAppMenuResponse() {
        }
        
        public describeAppMenuResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeAppMenuItem[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeAppMenu", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeAppMenuRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.AppMenuType appMenuType;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=1)]
        public string networkId;
        
        public describeAppMenuRequest() {
        }
        
        public describeAppMenuRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader, Devart.Data.Internal.PartnerService.AppMenuType appMenuType, string networkId) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.appMenuType = appMenuType;
            this.networkId = networkId;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeGlobalThemeResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeGlobalThemeResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeGlobalTheme result;
        
        public describeGlobalThemeResponse() {
        }
        
        public describeGlobalThemeResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeGlobalTheme result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeGlobalTheme", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeGlobalThemeRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        public describeGlobalThemeRequest() {
        }
        
        public describeGlobalThemeRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeThemeResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeThemeResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("themeItems", IsNullable=false)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeThemeItem[] result;
        
        public describeThemeResponse() {
        }
        
        public describeThemeResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeThemeItem[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeTheme", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeThemeRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        [System.Xml.Serialization.XmlElementAttribute("sobjectType")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public string[] sobjectType;
        
        public describeThemeRequest() {
        }
        
        public describeThemeRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader, string[] sobjectType) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.sobjectType = sobjectType;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeLayoutResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeLayoutResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeLayoutResult result;
        
        public describeLayoutResponse() {
        }
        
        public describeLayoutResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeLayoutResult result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeLayout", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeLayoutRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public string sObjectType;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=1)]
        public string layoutName;
        
        [System.Xml.Serialization.XmlElementAttribute("recordTypeIds")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=2)]
        public string[] recordTypeIds;
        
        public describeLayoutRequest() {
        }
        
        public describeLayoutRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader, string sObjectType, string layoutName, string[] recordTypeIds) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.sObjectType = sObjectType;
            this.layoutName = layoutName;
            this.recordTypeIds = recordTypeIds;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeSoftphoneLayoutResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeSoftphoneLayoutResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeSoftphoneLayoutResult result;
        
        public describeSoftphoneLayoutResponse() {
        }
        
        public describeSoftphoneLayoutResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeSoftphoneLayoutResult result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeSoftphoneLayout", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeSoftphoneLayoutRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        public describeSoftphoneLayoutRequest() {
        }
        
        public describeSoftphoneLayoutRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeSearchLayoutsResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeSearchLayoutsResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlElementAttribute("result", IsNullable=true)]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeSearchLayoutResult[] result;
        
        public describeSearchLayoutsResponse() {
        }
        
        public describeSearchLayoutsResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeSearchLayoutResult[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeSearchLayouts", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeSearchLayoutsRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        [System.Xml.Serialization.XmlElementAttribute("sObjectType")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public string[] sObjectType;
        
        public describeSearchLayoutsRequest() {
        }
        
        public describeSearchLayoutsRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader, string[] sObjectType) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.sObjectType = sObjectType;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeSearchableEntitiesResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeSearchableEntitiesResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlElementAttribute("result")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeSearchableEntityResult[] result;
        
        public describeSearchableEntitiesResponse() {
        }
        
        public describeSearchableEntitiesResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeSearchableEntityResult[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeSearchableEntities", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeSearchableEntitiesRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.SessionHeader SessionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.CallOptions CallOptions;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("packageVersions", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public bool includeOnlyEntitiesWithTabs;
        
        public describeSearchableEntitiesRequest() {
        }
        
        public describeSearchableEntitiesRequest(Devart.Data.Internal.PartnerService.SessionHeader SessionHeader, Devart.Data.Internal.PartnerService.CallOptions CallOptions, Devart.Data.Internal.PartnerService.PackageVersion[] PackageVersionHeader, bool includeOnlyEntitiesWithTabs) {
            this.SessionHeader = SessionHeader;
            this.CallOptions = CallOptions;
            this.PackageVersionHeader = PackageVersionHeader;
            this.includeOnlyEntitiesWithTabs = includeOnlyEntitiesWithTabs;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="describeSearchScopeOrderResponse", WrapperNamespace="urn:partner.soap.sforce.com", IsWrapped=true)]
    public class describeSearchScopeOrderResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute("limitInfo", IsNullable=false)]
        [System.ServiceModel.MessageHeaderAttribute(Namespace="urn:partner.soap.sforce.com")]
        public Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader;
        
        [System.Xml.Serialization.XmlElementAttribute("result")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:partner.soap.sforce.com", Order=0)]
        public Devart.Data.Internal.PartnerService.DescribeSearchScopeOrderResult[] result;
        
        public describeSearchScopeOrderResponse() {
        }
        
        public describeSearchScopeOrderResponse(Devart.Data.Internal.PartnerService.LimitInfo[] LimitInfoHeader, Devart.Data.Internal.PartnerService.DescribeSearchScopeOrderResult[] result) {
            this.LimitInfoHeader = LimitInfoHeader;
            this.result = result;
        }
    }
}
