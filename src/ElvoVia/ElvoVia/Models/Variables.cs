/*
 * Shapes a JSON document as RootObject, whose stream holds a list of Elvovia entries, each
 * carrying name, description, URLs, images and a version string.
 */
using System.Collections.Generic;

namespace ElvoVia.Models
{
    public class Elvovia
    {
        public string name { get; set; }
        public string description { get; set; }
        public string url { get; set; }
        public string image { get; set; }
        public string backup_url { get; set; }
        public string backup_image { get; set; }
        public string version { get; set; }
    }

    public class Stream
    {
        public List<Elvovia> elvovia { get; set; }
    }

    public class RootObject
    {
        public Stream stream { get; set; }
    }
}
