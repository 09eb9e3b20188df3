/*
 * Plain depot record of name, code, status and country.
 */
namespace W.Client.Models
{
    public class TheDepot
    {
        public string name { get; set; }
        public string code { get; set; }

        public string status { get; set; }
        public string country { get; set; }

        /// <summary>
        /// Sets only name and code; status and country stay null until assigned.
        /// </summary>
        public TheDepot(string name, string code)
        {
            this.name = name;
            this.code = code;
        }

        public TheDepot()
        {

        }
    }
}
