/*
 * A top-level section; its lowercased name becomes the output subfolder.
 */
using System.Collections.Generic;

namespace CoolStatGen.Models
{
    public class Menu
    {

        public string Name { get; set; }        // Id == name
        public List<Category> Categories { get; set; }
    }
}
