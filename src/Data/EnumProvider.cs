/*
 * Builds the option lists that pickers and filters can bind to. Each property creates a fresh list
 * of value and label pairs on every read: integer codes go in IntEntry, text codes in StringEntry,
 * and every label is fetched through Language.Get at that moment. Two settable flags shape the
 * result. When Optional is true, an entry labelled by the Lang.None key with no Value assigned is
 * put first. For SKUType, YesOrNo, InboundStatus and OutboundStatus, a non-empty Tip is then put
 * in front of that entry. Set both flags before reading a property, because a list already
 * returned does not change when the flags change later.
 */
using System.Collections.Generic;
using System.Linq;
using W.Client.Models;
using W.Client.Utils;

namespace W.Client.Data {
    /// <summary>
    /// Keeps no cached lists. Its only state is the two flags below, and each getter reads them at
    /// the moment it runs. So one instance can serve several bindings only if the same flag values
    /// suit all of them.
    /// </summary>
    public class EnumProvider {
        /// <summary>
        /// When true, every getter inserts at index 0 an entry named by Lang.None whose Value is
        /// left at the entry type's default. A list of n real options then comes back with n + 1
        /// entries, and every real option sits one index later.
        /// </summary>
        public bool Optional { get; set; }
        /// <summary>
        /// A leading label that only SKUType, YesOrNo, InboundStatus and OutboundStatus read. Null
        /// or empty adds nothing. Any other text becomes an entry with that Name and no Value,
        /// placed ahead of the None entry.
        /// </summary>
        public string Tip { get; set; }

        /// <summary>
        /// 经营状态
        /// </summary>
        public List<IntEntry> CooperationState {
            // Builds a new list on every read, so a caller may add, remove or reorder entries
            // without affecting any other caller. The labels are looked up again on each read.
            get {
                // The order is 1 then 0, and list order is the order a bound control shows.
                // Reordering these lines changes what appears first.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.CooperationState.1")},
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Enum.CooperationState.0")}
                }.ToList();
                // Insert at index 0 keeps the real options in their listed order behind the None
                // entry. With Optional on, this returns None, 1, 0.
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 订单编辑订单字段
        /// </summary>
        public List<IntEntry> OrderEditField {
            get {
                // Eight consecutive values, 1 through 8. Each label key ends in the same number as
                // its Value, so adding a value means adding a matching language key.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.OrderEditField.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.OrderEditField.2")},
                    new IntEntry {Value = 3, Name = Language.Get("Lang.Enum.OrderEditField.3")},
                    new IntEntry {Value = 4, Name = Language.Get("Lang.Enum.OrderEditField.4")},
                    new IntEntry {Value = 5, Name = Language.Get("Lang.Enum.OrderEditField.5")},
                    new IntEntry {Value = 6, Name = Language.Get("Lang.Enum.OrderEditField.6")},
                    new IntEntry {Value = 7, Name = Language.Get("Lang.Enum.OrderEditField.7")},
                    new IntEntry {Value = 8, Name = Language.Get("Lang.Enum.OrderEditField.8")}
                }.ToList();
                // With Optional set the count goes from 8 to 9 and the value 1 entry moves from
                // index 0 to index 1. Any code that picks an entry by position must know which way
                // the flag was set.
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 机构类型
        /// </summary>
        public List<IntEntry> OrganizationType {
            get {
                // Offers only 1, 2 and 3, so there is no 0 entry in this set. A stored 0 matches
                // only the None entry, and only if the default Value happens to be 0.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.OrganizationType.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.OrganizationType.2")},
                    new IntEntry {Value = 3, Name = Language.Get("Lang.Enum.OrganizationType.3")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 状态
        /// </summary>
        public List<IntEntry> Status {
            get {
                // Uses the same two values and Lang.Status.Default keys as UserStatus. The two
                // lists are built separately, so editing one does not change the other.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Status.Default.0")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Status.Default.1")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public List<IntEntry> Gender {
            get {
                // Values start at 0 here, unlike OrganizationType and InvoiceType, which start at
                // 1.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Enum.Gender.0")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.Gender.1")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 发票抬头类型
        /// </summary>
        public List<IntEntry> InvoiceType {
            get {
                // Three values, 1 to 3, with label keys under Lang.Enum.InvoiceType that end in
                // the value.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.InvoiceType.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.InvoiceType.2")},
                    new IntEntry {Value = 3, Name = Language.Get("Lang.Enum.InvoiceType.3")}
                }.ToList();
                // With Optional on, the first real choice, value 1, is at index 1.
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 客户状态
        /// </summary>
        public List<IntEntry> ClientStatus {
            get {
                // Values skip 1. Only 0 and 2 are offered, so a stored 1 has no matching entry in
                // this list.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Status.Client.0")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Status.Client.2")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 客户来源
        /// </summary>
        public List<IntEntry> ClientSource {
            get {
                // Three values, 1 to 3, built fresh on each read like every other list here.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.ClientSource.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.ClientSource.2")},
                    new IntEntry {Value = 3, Name = Language.Get("Lang.Enum.ClientSource.3")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 客户类型
        /// </summary>
        public List<StringEntry> ClientType {
            get {
                // Values are upper-case codes, and each label key is the code appended to
                // Lang.Enum.ClientType. A new code therefore needs a language key spelled the same
                // way.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "INDIVIDUAL", Name = Language.Get("Lang.Enum.ClientType.INDIVIDUAL")},
                    new StringEntry {Value = "COMPANY", Name = Language.Get("Lang.Enum.ClientType.COMPANY")}
                }.ToList();
                if (Optional) {
                    // The None entry here is a StringEntry with no Value assigned, not an
                    // IntEntry.
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 计费方式
        /// </summary>
        public List<StringEntry> BillingMode {
            get {
                // Five codes. HALF-MONTH keeps its hyphen both as the Value and inside its label
                // key, so the two must be spelled identically.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "CASH", Name = Language.Get("Lang.Enum.BillingMode.CASH")},
                    new StringEntry {Value = "DAY", Name = Language.Get("Lang.Enum.BillingMode.DAY")},
                    new StringEntry {Value = "WEEKLY", Name = Language.Get("Lang.Enum.BillingMode.WEEKLY")},
                    new StringEntry {Value = "HALF-MONTH", Name = Language.Get("Lang.Enum.BillingMode.HALF-MONTH")},
                    new StringEntry {Value = "MONTHLY", Name = Language.Get("Lang.Enum.BillingMode.MONTHLY")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 体积计算方式
        /// </summary>
        public List<IntEntry> VolumetricMethod {
            get {
                // The values are the divisors 3000 to 12000 in steps of 1000, ten entries in all.
                // Each label key embeds the same number after a ÷ sign, so a value and its key
                // must change together.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 3000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷3000")},
                    new IntEntry {Value = 4000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷4000")},
                    new IntEntry {Value = 5000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷5000")},
                    new IntEntry {Value = 6000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷6000")},
                    new IntEntry {Value = 7000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷7000")},
                    new IntEntry {Value = 8000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷8000")},
                    new IntEntry {Value = 9000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷9000")},
                    new IntEntry {Value = 10000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷10000")},
                    new IntEntry {Value = 11000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷11000")},
                    new IntEntry {Value = 12000, Name = Language.Get("Lang.Enum.VolumetricMethod.÷12000")}
                }.ToList();
                // With Optional on, this list has 11 entries and the 3000 entry moves to index 1.
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 状态（用户）
        /// </summary>
        public List<IntEntry> UserStatus {
            get {
                // Same values and label keys as Status. Each read builds its own copy.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Status.Default.0")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Status.Default.1")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 运价类型
        /// </summary>
        public List<IntEntry> PriceType {
            get {
                // Three values, 0 to 2. The 0 entry is a real choice here, not the None
                // placeholder.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Enum.PriceType.0")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.PriceType.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.PriceType.2")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 日期类型
        /// </summary>
        public List<StringEntry> DateType {
            get {
                // Unlike the other text lists, each Value is a literal phrase rather than a short
                // code. Each label comes from a separately named key, so neither value nor label
                // is derived from the other. Changing a Value changes what callers receive, even
                // if the label stays the same.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "业务日期", Name = Language.Get("Lang.BusinessDate")},
                    new StringEntry {Value = "出入日期", Name = Language.Get("Lang.EntryAndExitDate")},
                    new StringEntry {Value = "签收日期", Name = Language.Get("Lang.SigningDate")}
                }.ToList();
                // The None entry added here has no Value, unlike the three literal phrases above.
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        public List<IntEntry> OrderStatus {
            get {
                // Eleven values in ascending order with gaps: 10, 20, 21, 30, 41 to 45, 50 and 60.
                // Any other stored status has no entry in this list.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 10, Name = Language.Get("Lang.Status.Order.10")},
                    new IntEntry {Value = 20, Name = Language.Get("Lang.Status.Order.20")},
                    new IntEntry {Value = 21, Name = Language.Get("Lang.Status.Order.21")},
                    new IntEntry {Value = 30, Name = Language.Get("Lang.Status.Order.30")},
                    new IntEntry {Value = 41, Name = Language.Get("Lang.Status.Order.41")},
                    new IntEntry {Value = 42, Name = Language.Get("Lang.Status.Order.42")},
                    new IntEntry {Value = 43, Name = Language.Get("Lang.Status.Order.43")},
                    new IntEntry {Value = 44, Name = Language.Get("Lang.Status.Order.44")},
                    new IntEntry {Value = 45, Name = Language.Get("Lang.Status.Order.45")},
                    new IntEntry {Value = 50, Name = Language.Get("Lang.Status.Order.50")},
                    new IntEntry {Value = 60, Name = Language.Get("Lang.Status.Order.60")}
                }.ToList();
                // With Optional on, the list has 12 entries and value 10 sits at index 1.
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 取件状态
        /// </summary>
        public List<IntEntry> OrderCollectionStatus {
            get {
                // Three values, 0 to 2, each keyed under Lang.Status.OrderCollection.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Status.OrderCollection.0")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Status.OrderCollection.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Status.OrderCollection.2")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 批量任务类型
        /// </summary>
        public List<IntEntry> InputType {
            get {
                // Six values, 1, 2, 3, 5, 6 and 7, with 4 absent. The label keys are under
                // Lang.Type.InputType, which is a different key family from the
                // Lang.Enum.InputType keys that InputDataType uses.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Type.InputType.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Type.InputType.2")},
                    new IntEntry {Value = 3, Name = Language.Get("Lang.Type.InputType.3")},
                    new IntEntry {Value = 5, Name = Language.Get("Lang.Type.InputType.5")},
                    new IntEntry {Value = 6, Name = Language.Get("Lang.Type.InputType.6")},
                    new IntEntry {Value = 7, Name = Language.Get("Lang.Type.InputType.7")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        

        /// <summary>
        /// 运输状态
        /// </summary>
        public List<IntEntry> TrackStatus {
            get {
                // Twenty-nine values in ascending order from 21 to 99, with gaps between them.
                // Each label key ends in its value, so a new status needs a new Lang.Status.Track
                // key.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 21, Name = Language.Get("Lang.Status.Track.21")},
                    new IntEntry {Value = 22, Name = Language.Get("Lang.Status.Track.22")},
                    new IntEntry {Value = 23, Name = Language.Get("Lang.Status.Track.23")},
                    new IntEntry {Value = 29, Name = Language.Get("Lang.Status.Track.29")},
                    new IntEntry {Value = 30, Name = Language.Get("Lang.Status.Track.30")},
                    new IntEntry {Value = 31, Name = Language.Get("Lang.Status.Track.31")},
                    new IntEntry {Value = 32, Name = Language.Get("Lang.Status.Track.32")},
                    new IntEntry {Value = 39, Name = Language.Get("Lang.Status.Track.39")},
                    new IntEntry {Value = 40, Name = Language.Get("Lang.Status.Track.40")},
                    new IntEntry {Value = 41, Name = Language.Get("Lang.Status.Track.41")},
                    new IntEntry {Value = 42, Name = Language.Get("Lang.Status.Track.42")},
                    new IntEntry {Value = 43, Name = Language.Get("Lang.Status.Track.43")},
                    new IntEntry {Value = 44, Name = Language.Get("Lang.Status.Track.44")},
                    new IntEntry {Value = 49, Name = Language.Get("Lang.Status.Track.49")},
                    new IntEntry {Value = 60, Name = Language.Get("Lang.Status.Track.60")},
                    new IntEntry {Value = 61, Name = Language.Get("Lang.Status.Track.61")},
                    new IntEntry {Value = 62, Name = Language.Get("Lang.Status.Track.62")},
                    new IntEntry {Value = 63, Name = Language.Get("Lang.Status.Track.63")},
                    new IntEntry {Value = 69, Name = Language.Get("Lang.Status.Track.69")},
                    new IntEntry {Value = 71, Name = Language.Get("Lang.Status.Track.71")},
                    new IntEntry {Value = 72, Name = Language.Get("Lang.Status.Track.72")},
                    new IntEntry {Value = 73, Name = Language.Get("Lang.Status.Track.73")},
                    new IntEntry {Value = 74, Name = Language.Get("Lang.Status.Track.74")},
                    new IntEntry {Value = 79, Name = Language.Get("Lang.Status.Track.79")},
                    new IntEntry {Value = 91, Name = Language.Get("Lang.Status.Track.91")},
                    new IntEntry {Value = 92, Name = Language.Get("Lang.Status.Track.92")},
                    new IntEntry {Value = 93, Name = Language.Get("Lang.Status.Track.93")},
                    new IntEntry {Value = 98, Name = Language.Get("Lang.Status.Track.98")},
                    new IntEntry {Value = 99, Name = Language.Get("Lang.Status.Track.99")}
                }.ToList();
                // With Optional on, this list holds 30 entries.
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 标签类型
        /// </summary>
        public List<StringEntry> LabelType {
            get {
                // Holds a single entry, ORDER; the trailing comma is allowed in an array
                // initializer. With Optional on, the result is two entries, None first and then
                // ORDER.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "ORDER", Name = Language.Get("Lang.Enum.Label.ORDER")},
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 货物类型
        /// </summary>
        public List<IntEntry> GoodsType {
            get {
                // Values 0 to 2. The labels come from general keys (Lang.File, Lang.Package,
                // Lang.WaterproofBag) rather than a Lang.Enum.GoodsType family.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.File")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Package")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.WaterproofBag")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 业务单据填写类型
        /// </summary>
        public List<StringEntry> InputDataType {
            get {
                // Six text codes in alphabetical order. Each label key is the code appended to
                // Lang.Enum.InputType, so a new code needs a language key with the same spelling.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "Date", Name = Language.Get("Lang.Enum.InputType.Date")},
                    new StringEntry {Value = "Dictionary", Name = Language.Get("Lang.Enum.InputType.Dictionary")},
                    new StringEntry {Value = "Enum", Name = Language.Get("Lang.Enum.InputType.Enum")},
                    new StringEntry {Value = "In", Name = Language.Get("Lang.Enum.InputType.In")},
                    new StringEntry {Value = "Number", Name = Language.Get("Lang.Enum.InputType.Number")},
                    new StringEntry {Value = "Text", Name = Language.Get("Lang.Enum.InputType.Text")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 付款账号类型
        /// </summary>
        public List<StringEntry> PaymentType {
            get {
                // The values are digit strings, "0" to "4", held in StringEntry. Matching against
                // them is a string comparison, so the integer 0 will not equal "0". The label keys
                // use words, not the digits.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "0", Name = Language.Get("Lang.Enum.PaymentType.Cash")},
                    new StringEntry {Value = "1", Name = Language.Get("Lang.Enum.PaymentType.Transfer")},
                    new StringEntry {Value = "2", Name = Language.Get("Lang.Enum.PaymentType.Network")},
                    new StringEntry {Value = "3", Name = Language.Get("Lang.Enum.PaymentType.WriteOff")},
                    new StringEntry {Value = "4", Name = Language.Get("Lang.Enum.PaymentType.Other")},
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 付款状态
        /// </summary>
        public List<StringEntry> PaymentStatus {
            get {
                // Two digit-string values, "0" and "1", keyed under Lang.Status.PaymentStatus.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "0", Name = Language.Get("Lang.Status.PaymentStatus.0")},
                    new StringEntry {Value = "1", Name = Language.Get("Lang.Status.PaymentStatus.1")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 账单状态
        /// </summary>
        public List<StringEntry> BillStatus {
            get {
                // Three digit-string values, "0" to "2". Each label key ends in the same digit as
                // its Value.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "0", Name = Language.Get("Lang.Status.BillStatus.0")},
                    new StringEntry {Value = "1", Name = Language.Get("Lang.Status.BillStatus.1")},
                    new StringEntry {Value = "2", Name = Language.Get("Lang.Status.BillStatus.2")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// 账单匹配方式
        /// </summary>
        public List<StringEntry> MatchingMethod {
            get {
                // Digit strings "0" to "2". The labels come from general field-name keys rather
                // than an enum key family.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "0", Name = Language.Get("Lang.WaybillNumber")},
                    new StringEntry {Value = "1", Name = Language.Get("Lang.TransportNumber")},
                    new StringEntry {Value = "2", Name = Language.Get("Lang.ReferenceNo")},
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 账单类型
        /// </summary>
        public List<StringEntry> BillType {
            get {
                // Only "1" and "2" are offered, so there is no "0" entry in this list.
                List<StringEntry> list = new[] {
                    new StringEntry {Value = "1", Name = Language.Get("Lang.MonthlyAndWeeklyBill")},
                    new StringEntry {Value = "2", Name = Language.Get("Lang.ExCreditsBill")},
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 跟踪来源类型
        /// </summary>
        public List<StringEntry> TrackingSource {
            get {
                // Each entry here sets only Name. Value is left at StringEntry's default for all
                // three entries, and for the None entry too.
                List<StringEntry> list = new[] {
                    new StringEntry {Name = Language.Get("Lang.Artificial")},
                    new StringEntry {Name = Language.Get("Lang.system")},
                    new StringEntry {Name = Language.Get("Lang.NextHome")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new StringEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 库存类型
        /// </summary>
        public List<IntEntry> SKUType {
            get {
                // Three values, 0 to 2. The label keys are under Lang.Status.SkuStatus, not a
                // Lang.Enum family.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Status.SkuStatus.0")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Status.SkuStatus.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Status.SkuStatus.2")}
                }.ToList();
                // Optional is applied first so that Tip, inserted next at index 0, ends up in
                // front of it.
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }

                // With Optional on and Tip set to "Select", the list reads Select, None, 0, 1, 2,
                // which is five entries. With Tip alone it reads Select, 0, 1, 2.
                if (!string.IsNullOrEmpty(Tip)) {
                    list.Insert(0, new IntEntry {Name = Tip});
                }

                return list;
            }
        }

        /// <summary>
        /// 费用分类
        /// </summary>
        public List<IntEntry> FeeType {
            get {
                // Two values, 1 and 2, keyed under Lang.Enum.FeeType.
                List<IntEntry> list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.FeeType.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.FeeType.2")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry {Name = Language.Get("Lang.None")});
                }
                return list;
            }
        }

        /// <summary>
        /// Values 0 and 1, each with its own label key. Like SKUType, it reads Tip as well as
        /// Optional.
        /// </summary>
        public List<IntEntry> YesOrNo {
            get {
                var list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Enum.YesOrNo.0")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.YesOrNo.1")}
                }.ToList();
                // Adds the None entry before the Tip check, so Tip can still take index 0
                // afterwards.
                if (Optional) {
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                }

                // With Tip set and Optional off, the result is three entries: Tip, 0, 1.
                if (!string.IsNullOrEmpty(Tip))
                {
                    list.Insert(0, new IntEntry { Name = Tip });
                }
                return list;
            }
        }

        /// <summary>
        /// 货物状态
        /// </summary>
        public List<IntEntry> InboundStatus {
            get {
                // Nine consecutive values, 0 to 8, each with a label key ending in its value.
                var list = new[] {
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Enum.InboundStatus.0")},
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.InboundStatus.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.InboundStatus.2")},
                    new IntEntry {Value = 3, Name = Language.Get("Lang.Enum.InboundStatus.3")},
                    new IntEntry {Value = 4, Name = Language.Get("Lang.Enum.InboundStatus.4")},
                    new IntEntry {Value = 5, Name = Language.Get("Lang.Enum.InboundStatus.5")},
                    new IntEntry {Value = 6, Name = Language.Get("Lang.Enum.InboundStatus.6")},
                    new IntEntry {Value = 7, Name = Language.Get("Lang.Enum.InboundStatus.7")},
                    new IntEntry {Value = 8, Name = Language.Get("Lang.Enum.InboundStatus.8")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                }
                // With both flags on there are 11 entries: Tip, None, then 0 to 8.
                if (!string.IsNullOrEmpty(Tip)) {
                    list.Insert(0, new IntEntry {Name = Tip});
                }
                return list;
            }
        }
        
        /// <summary>
        /// Thirteen ascending values with gaps: 1 to 4, 20 to 22, 30, 43, 45, 50, 60 and 70. It
        /// reads Tip as well as Optional.
        /// </summary>
        public List<IntEntry> OutboundStatus {
            get {
                var list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.OutboundStatus.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.OutboundStatus.2")},
                    new IntEntry {Value = 3, Name = Language.Get("Lang.Enum.OutboundStatus.3")},
                    new IntEntry {Value = 4, Name = Language.Get("Lang.Enum.OutboundStatus.4")},
                    new IntEntry {Value = 20, Name = Language.Get("Lang.Enum.OutboundStatus.20")},
                    new IntEntry {Value = 21, Name = Language.Get("Lang.Enum.OutboundStatus.21")},
                    new IntEntry {Value = 22, Name = Language.Get("Lang.Enum.OutboundStatus.22")},
                    new IntEntry {Value = 30, Name = Language.Get("Lang.Enum.OutboundStatus.30")},
                    new IntEntry {Value = 43, Name = Language.Get("Lang.Enum.OutboundStatus.43")},
                    new IntEntry {Value = 45, Name = Language.Get("Lang.Enum.OutboundStatus.45")},
                    new IntEntry {Value = 50, Name = Language.Get("Lang.Enum.OutboundStatus.50")},
                    new IntEntry {Value = 60, Name = Language.Get("Lang.Enum.OutboundStatus.60")},
                    new IntEntry {Value = 70, Name = Language.Get("Lang.Enum.OutboundStatus.70")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                }
                // Tip goes in after None, so with both flags on, value 1 sits at index 2.
                if (!string.IsNullOrEmpty(Tip)) {
                    list.Insert(0, new IntEntry {Name = Tip});
                }
                return list;
            }
        }
        
        /// <summary>
        /// 是否退款
        /// </summary>
        public List<IntEntry> RefundState {
            get {
                // The order is 1 then 0, as in CooperationState. This property ignores Tip.
                var list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.RefundState.1")},
                    new IntEntry {Value = 0, Name = Language.Get("Lang.Enum.RefundState.0")}
                }.ToList();
                if (Optional) {
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                }

                return list;
            }
        }

        /// <summary>
        /// 服务费付费方式
        /// </summary>
        public List<IntEntry> ServicePayMethod {
            get {
                // Five values, 1, 2, 3, 8 and 9, with 4 to 7 absent. Each label key ends in its
                // value.
                var list = new[] {
                    new IntEntry {Value = 1, Name = Language.Get("Lang.Enum.PayMethod.1")},
                    new IntEntry {Value = 2, Name = Language.Get("Lang.Enum.PayMethod.2")},
                    new IntEntry {Value = 3, Name = Language.Get("Lang.Enum.PayMethod.3")},
                    new IntEntry {Value = 8, Name = Language.Get("Lang.Enum.PayMethod.8")},
                    new IntEntry {Value = 9, Name = Language.Get("Lang.Enum.PayMethod.9")}
                }.ToList();
                // With Optional on, the result has six entries and value 1 sits at index 1.
                if (Optional) {
                    list.Insert(0, new IntEntry { Name = Language.Get("Lang.None") });
                }

                // Returns the fresh list. A caller that changes it affects only its own copy.
                return list;
            }
        }
    }

  
}
