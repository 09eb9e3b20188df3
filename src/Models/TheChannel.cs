/*
 * Plain channel record with id, name and code.
 */
namespace W.Client.Models
{
    public class TheChannel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string code { get; set; }

        public TheChannel (int _id, string _name, string _code)
        {
            id = _id;
            name = _name;
            code = _code;
        }

        /// <summary>
        /// Leaves id at its default of 0, so callers without an id get a channel with id 0.
        /// </summary>
        public TheChannel(string _name, string _code)
        {
            name = _name;
            code = _code;
        }

        public TheChannel()
        {
        }
    }
}
