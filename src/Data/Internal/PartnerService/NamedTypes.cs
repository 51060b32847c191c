namespace Devart.Data.Internal.PartnerService
{
    // Types that only messages of operations the engine never calls name; declared without their
    // members, so they pull in nothing further.

    public partial class ChangeOwnPasswordResult
    {
    }

    public partial class DataCategoryGroupSobjectTypePair
    {
    }

    public partial class DeleteByExampleResult
    {
    }

    public partial class DescribeAppMenuItem
    {
    }

    public partial class DescribeApprovalLayout
    {
    }

    public partial class DescribeColor
    {
    }

    public partial class DescribeCompactLayout
    {
    }

    public partial class DescribeCompactLayoutsResult
    {
    }

    public partial class DescribeDataCategoryGroupResult
    {
    }

    public partial class DescribeDataCategoryGroupStructureResult
    {
    }

    public partial class DescribeDataCategoryMappingResult
    {
    }

    public partial class DescribeGlobalTheme
    {
    }

    public partial class DescribeIcon
    {
    }

    public partial class DescribeLayoutResult
    {
    }

    public partial class DescribeLayoutSection
    {
    }

    public partial class DescribePathAssistant
    {
    }

    public partial class DescribeSearchLayoutResult
    {
    }

    public partial class DescribeSearchScopeOrderResult
    {
    }

    public partial class DescribeSearchableEntityResult
    {
    }

    public partial class DescribeSoftphoneLayoutResult
    {
    }

    public partial class DescribeSoqlListView
    {
    }

    public partial class DescribeSoqlListViewParams
    {
    }

    public partial class DescribeTab
    {
    }

    public partial class DescribeTabSetResult
    {
    }

    public partial class DescribeThemeItem
    {
    }

    public partial class DuplicateResult
    {
    }

    public partial class Email
    {
    }

    public partial class EmptyRecycleBinResult
    {
    }

    public partial class ExecuteListViewRequest
    {
    }

    public partial class ExecuteListViewResult
    {
    }

    public partial class GetServerTimestampResult
    {
    }

    public partial class InvalidateSessionsResult
    {
    }

    public partial class KnowledgeSettings
    {
    }

    public partial class LeadConvert
    {
    }

    public partial class LeadConvertResult
    {
    }

    public partial class MergeRequest
    {
    }

    public partial class MergeResult
    {
    }

    public partial class OwnerChangeOption
    {
    }

    public partial class PerformQuickActionRequest
    {
    }

    public partial class PerformQuickActionResult
    {
    }

    public partial class ProcessRequest
    {
    }

    public partial class ProcessResult
    {
    }

    public partial class RenderEmailTemplateRequest
    {
    }

    public partial class RenderEmailTemplateResult
    {
    }

    public partial class RenderStoredEmailTemplateRequest
    {
    }

    public partial class RenderStoredEmailTemplateResult
    {
    }

    public partial class ResetPasswordResult
    {
    }

    public partial class SearchResult
    {
    }

    public partial class SendEmailResult
    {
    }

    public partial class SetPasswordResult
    {
    }

    /// <summary>
    /// Each enum here has no members, so 0 is its only value; any text the XmlSerializer meets for
    /// one matches no name and fails the read.
    /// </summary>
    public enum AppMenuType
    {
    }

    public enum Article
    {
    }

    public enum CaseType
    {
    }

    public enum Gender
    {
    }

    public enum GrammaticalNumber
    {
    }

    public enum Possessive
    {
    }

    /// <summary>
    /// Members added to any of these enums must keep the WSDL's spelling, since the serializer
    /// matches text to member names exactly, case included.
    /// </summary>
    public enum QuickActionParameterType
    {
    }

    public enum ShareAccessLevel
    {
    }

    public enum StartsWith
    {
    }

    /// <summary>
    /// The lowercase name stands as written: with no XmlType on it, the type name is also its XML
    /// type name.
    /// </summary>
    public enum listViewIsSoqlCompatible
    {
    }
}
