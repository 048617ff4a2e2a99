/*
 * Holds the template folder path and the HTML fragments whose @ placeholders Publish and
 * ProcessFile replace.
 */
namespace CoolStatGen.Models
{
    public   class Template
    {
        public string Name { get; set; } // id == name
        public string Path { get; set; }
        public string Text { get; set; }
        public string Home { get; set; }
        public string Post { get; set; }
        public string TopMenu { get; set; }
        public string Welcome { get; set; }

    }
}
