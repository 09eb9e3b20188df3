/*
 * Selectable travel item holding a nullable id and info text.
 */
namespace W.Client.Models
{
    public class Travel : Selectable
    {
        private int? id;
        private string info;

        public int? Id
        {
            get
            {
                return id;
            }

            // Both setters store the value first, then call RaisePropertyChanged with the property
            // name, even if the value did not change.
            set
            {
                id = value;
                RaisePropertyChanged("Id");
            }
        }
        public string Info
        {
            get
            {
                return info;
            }

            set
            {
                info = value;
                RaisePropertyChanged("Info");
            }
        }
    }
}
