/*
 * A markdown page; its lowercased Name gives the .md and .html file names.
 */
using System;

namespace CoolStatGen.Models
{
    public  class Page
    {
        public string Name { get; set; } // Id == name
        public string Title { get; set; }
        public Boolean Featured { get; set; }
    }
}
