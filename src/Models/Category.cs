/*
 * A named group of pages, shown as a side-navigation heading.
 */
using System.Collections.Generic;

namespace CoolStatGen.Models
{
    public class Category
    {
        public string Name { get; set; }        // Id == name
        public List<Page> Pages { get; set; }
    }
}
