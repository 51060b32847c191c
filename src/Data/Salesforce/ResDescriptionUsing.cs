// The description attribute lives in Devart.Common and serves the Salesforce files too; this alias
// lets files that do not import Devart.Common (HeaderOptions) name it.
global using ResDescriptionAttribute = Devart.Common.ResDescriptionAttribute;
