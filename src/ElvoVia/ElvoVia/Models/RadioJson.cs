/*
 * Shapes a JSON document as Root, whose stream property holds a Radio, whose adomradio property
 * holds one station's name, description, URLs and images.
 */
namespace ElvoVia.Models
{
    public class MellerioRadio
    {
        public string name { get; set; }
        public string description { get; set; }
        public string url { get; set; }
        public string image { get; set; }
        public string backup_url { get; set; }
        public string backup_image { get; set; }
    }

    public class Radio
    {
        public MellerioRadio adomradio { get; set; }
    }

    public class Root
    {
        public Radio stream { get; set; }
    }
}
