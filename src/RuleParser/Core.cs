/*
 * Holds only public string constants whose names share the CPI_FORMULA prefix; there are no
 * methods or state. Several distinct constants share a value (Description, Key, Unit, Value,
 * ItemTotal, WC), so code that maps a value back to a constant cannot tell them apart. Many values
 * come in families built by appending Bef and After, Desc, or Start and End to a stem, or by
 * putting Activity_ in front. As consts, the values are copied into each compiled caller, so
 * changing one needs those callers rebuilt.
 */
using System;
using CALBETO.Visual.Components.Util.RuleParser;

namespace CALBETO.Visual.Components.Util.RuleParser
{
    /// <summary>
    /// Each constant is read as Core.Name without an instance; String and string here are the same
    /// type.
    /// </summary>
    public class Core
    {
        #region QTO
        public const String CPI_FORMULA_VIRTATTR_CPIID = "CpiID";

        public const String CPI_FORMULA_VIRTATTR_CPIPATH = "CpiPath";

        public const String CPI_FORMULA_VIRTATTR_FULLID = "FullID";

        /// <summary>
        /// Same value as CPI_FORMULA_VIRTATTR_FITITEM_DESC, so the two cannot be told apart by
        /// value.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_DESC = "Description";

        /// <summary>
        /// NoQTOInstance3D and NoQTOInstanceMan both begin with NoQTOInstance, so a prefix match on
        /// the latter also accepts them.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_NOQTOINSTANCE_3D = "NoQTOInstance3D";

        public const String CPI_FORMULA_VIRTATTR_NOQTOINSTANCE_MAN = "NoQTOInstanceMan";

        public const String CPI_FORMULA_VIRTATTR_NOQTOINSTANCE = "NoQTOInstance";

        public const String CPI_FORMULA_VIRTATTR_CONTAINER = "Container";

        /// <summary>
        /// NoComposite and CompositePart both contain Composite, so a substring test for Composite
        /// matches all three.
        /// </summary>
        public const string CPI_FORMULA_VIRTATTR_COMPOSITE = "Composite";

        public const string CPI_FORMULA_VIRTATTR_NOCOMPOSITE = "NoComposite";

        public const string CPI_FORMULA_VIRTATTR_COMPOSITEPART = "CompositePart";

        public const String CPI_FORMULA_VIRTATTR_NEGATIVE = "Negative";

        /// <summary>
        /// ManAssignments and DynAssignments differ only in their first three letters.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_MANASSIGNMENTS = "ManAssignments";

        public const string CPI_FORMULA_VIRTATTR_DYNASSIGNMENTS = "DynAssignments";

        public const String CPI_FORMULA_VIRTATTR_MAXQTOINSTANCEDIFF = "MaxQTOInstanceDiff";

        public const String CPI_FORMULA_VIRTATTR_POC_COST = "POC_Cost";

        public const String CPI_FORMULA_VIRTATTR_HAS_BOQ_ASSIGN = "HasBoQAssign";

        public const String CPI_FORMULA_VIRTATTR_HAS_OBJBOOK_ASSIGN = "HasObjBookAssign";

        /// <summary>
        /// Key is also the value of CPI_FORMULA_VIRTATTR_ACTIVITY_KEY.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_FITITEM_KEY = "Key";

        public const String CPI_FORMULA_VIRTATTR_FITITEM_FITKEY = "FitKey";

        public const String CPI_FORMULA_VIRTATTR_FITITEM_DESC = "Description";

        public const String CPI_FORMULA_VIRTATTR_FITITEM_FORMULA = "Formula";

        /// <summary>
        /// Unit and Value repeat CPI_FORMULA_VIRTATTR_QTI_UNIT and CPI_FORMULA_VIRTATTR_QTI_VALUE.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_FITITEM_UNIT = "Unit";

        public const String CPI_FORMULA_VIRTATTR_FITITEM_VALUE = "Value";

        /// <summary>
        /// ItemTotal and WC equal the BOQ_ITEMTOTAL and BOQ_WorkCategory values, so the FITITEM and
        /// BOQ names collide by value.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_FITITEM_ITEMTOTAL = "ItemTotal";

        public const String CPI_FORMULA_VIRTATTR_FITITEM_WorkCategory = "WC";

        public const String CPI_FORMULA_VIRTATTR_QTI_UNIT = "Unit";

        public const String CPI_FORMULA_VIRTATTR_QTI_MANUAL = "Manual";

        public const String CPI_FORMULA_VIRTATTR_QTI_VALUE = "Value";

        public const String CPI_FORMULA_VIRTATTR_QTI_QUALITY = "Quality";

        /// <summary>
        /// The only value here ending in an underscore, and its name lacks VIRTATTR; nothing in
        /// this class joins it to other values.
        /// </summary>
        public const String CPI_FORMULA_QTI_BOQPREFIX = "BOQ_";

        public const String CPI_FORMULA_VIRTATTR_BOQ_REFNO = "RefNo";

        public const String CPI_FORMULA_VIRTATTR_BOQ_OUTLINESPEC = "OutlineSpec";

        public const String CPI_FORMULA_VIRTATTR_BOQ_WorkCategory = "WC";

        public const String CPI_FORMULA_VIRTATTR_BOQ_ITEMTOTAL = "ItemTotal";

        public const string CPI_FORMULA_VIRTATTR_BOQ_ISWIC = "IsWIC";

        /// <summary>
        /// SCKeyDesc begins with SCKey, while SCDesc is its own stem.
        /// </summary>
        public const string CPI_FORMULA_VIRTATTR_BOQ_SCKEY = "SCKey";

        public const string CPI_FORMULA_VIRTATTR_BOQ_SCKEYDESC = "SCKeyDesc";

        public const string CPI_FORMULA_VIRTATTR_BOQ_SCDesc = "SCDesc";

        /// <summary>
        /// PA_CO_No, PA_CO_NoDesc and PA_CO_Desc, like the SC_CO trio after them, share one stem,
        /// and the NoDesc value begins with the No value.
        /// </summary>
        public const string CPI_FORMULA_VIRTATTR_BOQ_PA_CO_No = "PA_CO_No";

        public const string CPI_FORMULA_VIRTATTR_BOQ_PA_CO_NoDesc = "PA_CO_NoDesc";

        public const string CPI_FORMULA_VIRTATTR_BOQ_PA_CO_Desc = "PA_CO_Desc";

        public const string CPI_FORMULA_VIRTATTR_BOQ_SC_CO_No = "SC_CO_No";

        public const string CPI_FORMULA_VIRTATTR_BOQ_SC_CO_NoDesc = "SC_CO_NoDesc";

        public const string CPI_FORMULA_VIRTATTR_BOQ_SC_CO_Desc = "SC_CO_Desc";

        /// <summary>
        /// Each activity name from here to Remark, other than Start and End, has an EXT twin whose
        /// value puts Activity_ in front of the base value, as in Key and Activity_Key.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_ACTIVITY_KEY = "Key";

        public const String CPI_FORMULA_VIRTATTR_EXT_ACTIVITY_KEY = "Activity_Key";

        public const String CPI_FORMULA_VIRTATTR_ACTIVITY_DESC = "Desc";

        public const String CPI_FORMULA_VIRTATTR_EXT_ACTIVITY_DESC = "Activity_Desc";

        public const String CPI_FORMULA_VIRTATTR_ACTIVITY_Duration = "Duration";

        public const String CPI_FORMULA_VIRTATTR_EXT_ACTIVITY_Duration = "Activity_Duration";

        /// <summary>
        /// Start and End have no unprefixed twin; their values already carry Activity_.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_ACTIVITY_Start = "Activity_Start";

        public const String CPI_FORMULA_VIRTATTR_ACTIVITY_End = "Activity_End";

        public const String CPI_FORMULA_VIRTATTR_ACTIVITY_VisTyp = "VisTyp";

        public const String CPI_FORMULA_VIRTATTR_EXT_ACTIVITY_VisTyp = "Activity_VisTyp";

        public const String CPI_FORMULA_VIRTATTR_ACTIVITY_REMARK = "Remark";

        public const String CPI_FORMULA_VIRTATTR_EXT_ACTIVITY_REMARK = "Activity_Remark";

        /// <summary>
        /// DegreeCompletion has neither the prefix nor an EXT twin.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_ACTIVITY_COMPLETION = "DegreeCompletion";

        public const String CPI_FORMULA_VIRTATTR_VISUALTIMESPAN_Time = "Visual_Time";

        public const String CPI_FORMULA_VIRTATTR_VISUALTIMESPAN_Intervall = "Visual_Int";

        public const String CPI_FORMULA_VIRTATTR_QTO_CPU = "CPU";

        public const String CPI_FORMULA_VIRTATTR_QTO_UP = "UP";

        public const String CPI_FORMULA_VIRTATTR_QTO_ActivityModel = "ActivityModel";

        public const String CPI_FORMULA_VIRTATTR_QTO_WQ = "WQ";

        /// <summary>
        /// AQ, like WQ, is a prefix of many longer values below, such as AQInRP and AQ_BP, so only
        /// exact comparison separates them.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_QTO_AQ = "AQ";

        /// <summary>
        /// WQDivAQ joins the WQ and AQ values with Div; BQ_BP_DivWQ and IQ_RP_DivAQ likewise put
        /// _Div between two other values.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_QTO_WQDivAQ = "WQDivAQ";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQ_BP_DivWQ = "BQ_BP_DivWQ";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQ_RP_DivAQ = "IQ_RP_DivAQ";

        /// <summary>
        /// From here to AuditBQ_BPAfter, each stem (AQInRP, AQ_RP, IQInRP and the rest) comes three
        /// times: plain, with Bef appended and with After appended, so the plain value is a prefix
        /// of the other two.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_QTO_AQInRP = "AQInRP";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQInRPBef = "AQInRPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQInRPAfter = "AQInRPAfter";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQ_RP = "AQ_RP";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQ_RPBef = "AQ_RPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQ_RPAfter = "AQ_RPAfter";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQInRP = "IQInRP";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQInRPBef = "IQInRPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQInRPAfter = "IQInRPAfter";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQ_RP = "IQ_RP";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQ_RPBef = "IQ_RPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQ_RPAfter = "IQ_RPAfter";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQInBP = "AQInBP";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQInBPBef = "AQInBPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQInBPAfter = "AQInBPAfter";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQ_BP = "AQ_BP";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQ_BPBef = "AQ_BPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_AQ_BPAfter = "AQ_BPAfter";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQInBP = "BQInBP";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQInBPBef = "BQInBPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQInBPAfter = "BQInBPAfter";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQ_BP = "BQ_BP";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQ_BPBef = "BQ_BPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQ_BPAfter = "BQ_BPAfter";

        /// <summary>
        /// The Audit stems contain BQInBP and BQ_BP, so a substring test on those also matches the
        /// Audit values.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_QTO_AuditBQInBP = "AuditBQInBP";

        public const String CPI_FORMULA_VIRTATTR_QTO_AuditBQInBPBef = "AuditBQInBPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_AuditBQInBPAfter = "AuditBQInBPAfter";

        public const String CPI_FORMULA_VIRTATTR_QTO_AuditBQ_BP = "AuditBQ_BP";

        public const String CPI_FORMULA_VIRTATTR_QTO_AuditBQ_BPBef = "AuditBQ_BPBef";

        public const String CPI_FORMULA_VIRTATTR_QTO_AuditBQ_BPAfter = "AuditBQ_BPAfter";

        /// <summary>
        /// Start and End pairs for BP, RP, IQ_Time and BQ_Time, each pair differing only in that
        /// last word.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_QTO_BP_Start = "BP_Start";

        public const String CPI_FORMULA_VIRTATTR_QTO_BP_End = "BP_End";

        public const String CPI_FORMULA_VIRTATTR_QTO_RP_Start = "RP_Start";

        public const String CPI_FORMULA_VIRTATTR_QTO_RP_End = "RP_End";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQ_Time_Start = "IQ_Time_Start";

        public const String CPI_FORMULA_VIRTATTR_QTO_IQ_Time_End = "IQ_Time_End";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQ_Time_Start = "BQ_Time_Start";

        public const String CPI_FORMULA_VIRTATTR_QTO_BQ_Time_End = "BQ_Time_End";

        /// <summary>
        /// BQ and IQ are prefixes of many values above.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_BQ = "BQ";

        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_IQ = "IQ";

        /// <summary>
        /// Each CLn value has a partner formed by appending Desc, for n from 1 to 4.
        /// </summary>
        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_CL1 = "CL1";

        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_CL1Desc = "CL1Desc";

        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_CL2 = "CL2";

        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_CL2Desc = "CL2Desc";

        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_CL3 = "CL3";

        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_CL3Desc = "CL3Desc";

        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_CL4 = "CL4";

        public const String CPI_FORMULA_VIRTATTR_QTODETAIL_CL4Desc = "CL4Desc";
        #endregion
    }
}
