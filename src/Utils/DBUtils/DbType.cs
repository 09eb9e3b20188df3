/*
 * Lists the databases the client can connect to. Each member except the last is tagged with an
 * EnumDescription holding a short key, a name ending in .url, a database engine name and a display
 * label. Members take the values 0, 1, 2… in declaration order, so reordering them changes their
 * numbers.
 */
namespace  W.Client.Utils.DBUtils
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DbType
    {
        [EnumDescription("Kingdee", "kingdee.url", "SQLServer", "金蝶")]
        Kindee,
        [EnumDescription("Kindee_External", "Kindee_External.url", "SQLServer", "金蝶(外账)")]
        Kindee_External,

        [EnumDescription("Pay", "pay.url", "Oracle", "支付系统")]
        RenvorioPay,
        [EnumDescription("Rpt", "rpt.url", "Oracle", "三个数据库RPT")]
        RenvorioRpt,
        [EnumDescription("TMS", "tms.url", "Oracle", "快递系统")]
        RenvorioTms,
        [EnumDescription("WLMS", "wlms.url", "Oracle", "海外仓系统")]
        RenvorioWlms,
        [EnumDescription("FBA", "fba.url", "Oracle", "FBA系统")]
        RenvorioFba,
        [EnumDescription("WMS", "wms.url", "Oracle", "仓储WMS系统")]
        RenvorioDwms,
        [EnumDescription("Dwmsvova", "dwmsvova.url", "Oracle", "VoVa仓储系统")]
        DwmsVova,
        [EnumDescription("Mi", "jnetmi.url", "Oracle", "Mi适配器")]
        Jnetmi,
        /// <summary>
        /// Its second string is a dash instead of a .url name.
        /// </summary>
        [EnumDescription("SQLite", "-", "SQLite", "数据设置SQLite")]
        ReportModule,

        //一个未知类型
        Unkonw
    }
}
