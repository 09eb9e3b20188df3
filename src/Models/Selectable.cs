using Microsoft.Practices.Prism.ViewModel;

namespace W.Client.Models
{
    /// <summary>
    /// 可勾选的项
    /// </summary>
    public class Selectable : NotificationObject
    {
        private bool isSelected;

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
