/*
 * Applies one field change to a batch of orders from a dialog. Numbers holds the order numbers,
 * one per line. Field picks which of Value1 to Value8 supplies the new value, and NumberType is
 * sent with every request. Save runs the posts on a BackgroundWorker behind a loading window and
 * collects the failure text. The completion handler then closes the loading window and either
 * shows the collected errors or sets the dialog result; Cancel closes the dialog.
 */
using Export;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using W.Client.Utils;
using W.Client.Views.Common;

namespace W.Client.ViewModels.Common
{
    /// <summary>
    /// Shared state is the bound properties below, which Save reads from the worker thread while
    /// the batch runs.
    /// </summary>
    public class OrderUpdateBatchViewModel : NotificationObject
    {
        #region Commands

        /// <summary>
        /// Both commands take the dialog window as their parameter, so Save can set its
        /// DialogResult and Cancel can close it.
        /// </summary>
        public DelegateCommand<Window> SaveCommand { get; set; }
        public DelegateCommand<Window> CancelCommand { get; set; }

        #endregion

        #region Properties

        private string _numbers = default;
        /// <summary>
        /// Raw text that is split only on "\r\n", so numbers separated by a lone "\n" stay together
        /// as one order number.
        /// </summary>
        public string Numbers
        {
            get => _numbers;
            set
            {
                _numbers = value;
                RaisePropertyChanged("Numbers");
            }
        }

        private int _numberType = default;
        public int NumberType
        {
            get => _numberType;
            set
            {
                _numberType = value;
                RaisePropertyChanged("NumberType");
            }
        }

        private int _field = default;
        /// <summary>
        /// Selects the Value property that is posted, from 1 to 8; any other number leaves the
        /// payload null.
        /// </summary>
        public int Field
        {
            get => _field;
            set
            {
                _field = value;
                RaisePropertyChanged("Field");
            }
        }

        private int? _value1 = null;
        public int? Value1
        {
            get => _value1;
            set
            {
                _value1 = value;
                RaisePropertyChanged("Value1");
            }
        }

        private string _value8 = default;
        public string Value8
        {
            get => _value8;
            set
            {
                _value8 = value;
                RaisePropertyChanged("Value8");
            }
        }

        private string _value2 = default;
        public string Value2
        {
            get => _value2;
            set
            {
                _value2 = value;
                RaisePropertyChanged("Value2");
            }
        }

        private string _value3 = default;
        public string Value3
        {
            get => _value3;
            set
            {
                _value3 = value;
                RaisePropertyChanged("Value3");
            }
        }

        private string _value4 = default;
        public string Value4
        {
            get => _value4;
            set
            {
                _value4 = value;
                RaisePropertyChanged("Value4");
            }
        }

        private string _value5 = default;
        public string Value5
        {
            get => _value5;
            set
            {
                _value5 = value;
                RaisePropertyChanged("Value5");
            }
        }

        private string _value6 = default;
        public string Value6
        {
            get => _value6;
            set
            {
                _value6 = value;
                RaisePropertyChanged("Value6");
            }
        }

        private string _value7 = default;
        public string Value7
        {
            get => _value7;
            set
            {
                _value7 = value;
                RaisePropertyChanged("Value7");
            }
        }

        #endregion

        #region 构造方法
        public OrderUpdateBatchViewModel()
        {
            SaveCommand = new DelegateCommand<Window>(this.Save);
            CancelCommand = new DelegateCommand<Window>(this.Cancel);
        }
        #endregion

        #region Methods  
        /// <summary>
        /// 批量修改订单
        /// </summary>
        public void Save(Window win)
        {
            // Shown on the calling thread before the worker starts and closed only in the
            // completion handler, so it stays up for the whole batch.
            LoadingWindow load = new LoadingWindow();
            load.Show();

            BackgroundWorker bw = new BackgroundWorker();

            // Both lambdas capture this string. DoWork appends to it, and RunWorkerCompleted reads
            // it only after DoWork has returned, so it sees the final text.
            string errMsg = string.Empty;

            bw.DoWork += (sender, e) =>
            {
                try
                {
                    List<string> strList = new List<string>();

                    if (!string.IsNullOrEmpty(this.Numbers))
                    {
                        // For example, "A1\r\n\r\n B2 " splits into "A1", "" and " B2 ". The blank
                        // entry is skipped and the others are trimmed to A1 and B2.
                        string[] lines = System.Text.RegularExpressions.Regex.Split(this.Numbers, "\r\n", RegexOptions.IgnoreCase);
                        foreach (var line in lines)
                        {
                            // Lines holding only whitespace are dropped. Repeated numbers are
                            // kept, so the same order is posted once per occurrence.
                            if (line.Trim().Equals("")) { continue; }
                            strList.Add(line.Trim());
                        }
                    }

                    foreach (var item in strList)
                    {
                        // If Field is outside 1 to 8, p stays null; Json.NET turns null into the
                        // text "null", and that text is still posted for each order.
                        dynamic p = null;

                        if (this.Field == 1)
                        {
                            // Each post is {Number, Value, NumberType, Field}. Only field 1 sends a
                            // nullable int, so Value is a JSON number or null here, text elsewhere.
                            p = new { Number = item.Trim(), Value = this.Value1, NumberType = this.NumberType, Field = this.Field };
                        }
                        else if (this.Field == 2)
                        {
                            p = new { Number = item.Trim(), Value = this.Value2, NumberType = this.NumberType, Field = this.Field };
                        }
                        else if (this.Field == 3)
                        {
                            p = new { Number = item.Trim(), Value = this.Value3, NumberType = this.NumberType, Field = this.Field };
                        }
                        else if (this.Field == 4)
                        {
                            p = new { Number = item.Trim(), Value = this.Value4, NumberType = this.NumberType, Field = this.Field };
                        }
                        else if (this.Field == 5)
                        {
                            p = new { Number = item.Trim(), Value = this.Value5, NumberType = this.NumberType, Field = this.Field };
                        }
                        else if (this.Field == 6)
                        {
                            p = new { Number = item.Trim(), Value = this.Value6, NumberType = this.NumberType, Field = this.Field };
                        }
                        else if (this.Field == 7)
                        {
                            p = new { Number = item.Trim(), Value = this.Value7, NumberType = this.NumberType, Field = this.Field };
                        }
                        else if (this.Field == 8)
                        {
                            p = new { Number = item.Trim(), Value = this.Value8, NumberType = this.NumberType, Field = this.Field };
                        }

                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(p);

                        // One synchronous post per order, in list order. Each request waits for
                        // the one before it to finish.
                        var res = DataRequest.Post<string>("/wlms/sendout/edit", json);

                        if (res.Status == "success")
                        {
                            continue;
                        }
                        else
                        {
                            // A failed status does not stop the loop. Entries are joined with no
                            // separator, for example "A1:msgB2:msg".
                            errMsg += item + ":" + EH.Parse(res.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends the loop, so the orders after it are never sent. Its
                    // message joins errMsg, so the batch is reported as failed.
                    MessageBox.Show(ex.Message);
                    errMsg += ex.Message;
                }
            };
            // Runs after DoWork ends, including when DoWork caught an exception. It always closes
            // the loading window first.
            bw.RunWorkerCompleted += (sender, e) =>
            {
                load.Close();
                // A single failing order marks the whole run as failed and keeps the dialog open,
                // though the orders that succeeded have already been posted.
                if (!string.IsNullOrEmpty(errMsg))
                {
                    MessageUtils.ShowText(Language.Get("Lang.RunFailed"), errMsg);
                }
                else
                {
                    // Setting DialogResult closes a window that was opened with ShowDialog and
                    // returns true to its caller.
                    win.DialogResult = true;
                    MessageUtils.ShowText(Language.Get("Lang.RunSuccess"));
                }
            };
            // Returns at once, so Save ends before any request has been sent.
            bw.RunWorkerAsync();

        }
        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel(Window win)
        {
            // Closes without setting DialogResult, so a ShowDialog caller gets false.
            win.Close();
        }
        #endregion
    }
}
