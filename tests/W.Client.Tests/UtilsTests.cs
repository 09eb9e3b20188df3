using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Export;
using W.Client.Base.CommonUtils;
using W.Client.Utils;
using W.Client.Views.JD;
using Xunit;

namespace W.Client.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void LanguageTranslatesAKeyArgumentAndGivesUnknownKeysBack()
        {
            // A key given as the argument is itself translated before it fills {0}. Text that is
            // not a key is put in as it is.
            Assert.Equal(Language.Get("Lang.Alert.Required").Replace("{0}", Language.Get("Lang.Name")),
                Language.Get("Lang.Alert.Required", "Lang.Name"));
            Assert.Equal(Language.Get("Lang.Alert.Required").Replace("{0}", "ABC"), Language.Get("Lang.Alert.Required", "ABC"));
            // An unknown key comes back as the key itself instead of failing.
            Assert.Equal("Lang.NoSuchKey", Language.TryGet("Lang.NoSuchKey"));
            Assert.True(Convert.ToInt32(Language.Get("Lang.CountPerPage")) > 0);
        }

        [Fact]
        public void ConverterTurnsDbNullIntoDefaultAndReadsTableValues()
        {
            Assert.Null(Converter.Convert<int?>(DBNull.Value));
            Assert.Null(Converter.Convert<string>(DBNull.Value));
            // Null gives the type's default, 0 for int.
            Assert.Equal(0, Converter.Convert<int>(null));
            Assert.Equal(12, Converter.Convert<int?>(12m));
            Assert.Equal("12", Converter.Convert<string>(12m));
            Assert.True(Converter.Convert<bool>("true"));
            // "0" reads as false, not as an error.
            Assert.False(Converter.Convert<bool>("0"));
        }

        [Fact]
        public void DesRoundTrip()
        {
            string secret = EncryptClass.DESEncrypt("运单 W123", "CHANGEME");
            Assert.NotEqual("运单 W123", secret);
            Assert.Equal("运单 W123", EncryptClass.DESDecrypt(secret, "CHANGEME"));
        }

        [Fact]
        public void ExportWrittenByExportUtilsReadsBackThroughExcelHelpers()
        {
            var table = new DataTable();
            table.Columns.Add("NAME");
            table.Columns.Add("AMOUNT", typeof(decimal));
            table.Rows.Add("甲", 1.5m);
            table.Rows.Add("乙", 2m);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            ExportUtils.WriteExcel(table, new List<ExcelGridTextColumn> { new ExcelGridTextColumn("名称", "NAME"), new ExcelGridTextColumn("金额", "[AMOUNT]") }, "导出", path);

            DataTable read = ExcelHelpers.ExcelToDataTableFromPath(true, path);
            File.Delete(path);

            Assert.Equal(new[] { "名称", "金额" }, new[] { read.Columns[0].ColumnName, read.Columns[1].ColumnName });
            Assert.Equal(2, read.Rows.Count);
            Assert.Equal("乙", read.Rows[1][0]);
            // The decimal 1.5 reads back as the text "1.5".
            Assert.Equal("1.5", read.Rows[0][1]);
        }

        [Fact]
        public void PermissionDictionaryMarksSavedNamesOnly()
        {
            string name = Language.TryGet("Lang.RolePermissionsSetting.清点箱子");
            // The empty entry between the two commas adds no key. A name that is not a known
            // permission is still added, marked true.
            Dictionary<string, bool> dic = PermissionListUtil.GetAllpermissionDic(name + ",,未知权限");
            Assert.True(dic[name]);
            Assert.True(dic["未知权限"]);
            Assert.False(dic[Language.TryGet("Lang.RolePermissionsSetting.清点确认")]);
            Assert.DoesNotContain("", dic.Keys);
        }

        [Fact]
        public void ConstantCacheKeepsTheLatestValueOfAKeySavedTwice()
        {
            string key = "Test" + Guid.NewGuid();
            Assert.True(ConstantCache.Save(key, true));
            // The second save of the same key also succeeds and replaces the value.
            Assert.True(ConstantCache.Save(key, false));
            Assert.Equal(false, ConstantCache.Get(key));
            Assert.Null(ConstantCache.Get("Missing" + key));
        }

        [Fact]
        public void AmountWordsPutTenThousandAndHundredMillionInPlaceAndSayInnerZeros()
        {
            Assert.Equal("壹仟零壹", AmountToZh_CN.GetUpperDigits("1001"));
            // 100100 is 10 ten-thousands and 100. The zeros between them are said once as 零.
            Assert.Equal("壹拾万零壹佰", AmountToZh_CN.GetUpperDigits("100100"));
            Assert.Equal("壹佰贰拾叁万肆仟伍佰陆拾柒", AmountToZh_CN.GetUpperDigits("1234567"));
            Assert.Equal("壹亿贰仟万", AmountToZh_CN.GetUpperDigits("120000000"));
            // 1000001000 is 10 hundred-millions and 1000. The run of zeros between them is said
            // once, and no 万 appears because that group is all zeros.
            Assert.Equal("壹拾亿零壹仟", AmountToZh_CN.GetUpperDigits("1000001000"));
        }

        [Fact]
        public void LocalIpIsAnIpv4AddressOutsideAWebRequest()
        {
            Assert.True(GetLocalPCInfo.IsIP(GetLocalPCInfo.GetIP()));
        }
    }
}
