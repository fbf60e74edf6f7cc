using System.Collections.Generic;

namespace GALREVAN.Framework.Common
{
    /// <summary>
    /// One page of a result: the items on the page and how many there are in all.
    /// </summary>
    public class Pagination<T>
    {
        public List<T> Items { get; set; }
        public int TotalCount { get; set; }
    }
}
