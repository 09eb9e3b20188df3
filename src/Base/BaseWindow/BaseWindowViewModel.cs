/*
 * Base view model for windows whose subclasses override the Init, Query, Check and Save steps;
 * until overridden, Init and Query just show a message box with their own name.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Forms;

namespace W.Client.Base.BaseWindow
{
    //BaseWindow的基类
    public class BaseWindowViewModel : NotificationObject
    {
        /// <summary>
        /// 所有控件的初始化处理
        /// </summary>
        protected virtual void Init()
        {
            MessageBox.Show("Init");
        }

        /// <summary>
        /// 查询处理
        /// </summary>
        protected virtual void Query()
        {
            MessageBox.Show("Query");
        }

        /// <summary>
        /// 检查入力项目
        /// </summary>
        /// <returns></returns>
        protected virtual bool Check()
        {
            return true;
        }

        /// <summary>
        /// 保存处理
        /// </summary>
        protected virtual void Save()
        {
            // Save persists nothing itself: a passing Check reruns Init, and a failing one runs
            // Query instead.
            if (Check())
                Init();
            else
                Query();
        }
    }
}
