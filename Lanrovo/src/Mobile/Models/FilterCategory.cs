/*
 * Groups selectable items under a category label; Items starts as an empty list rather than null.
 */
using System.Collections.Generic;

namespace Lanrovo.Mobile.Models
{
    public class FilterCategory
    {
        public string Category { get; set; }

        public List<Item> Items { get; set; }

        public FilterCategory()
        {
            Items = new List<Item>();
        }
    }
}
