/*
 * Finds XML elements by a path of element names from the topmost ancestor down, joined with
 * commas. GetFullPath builds that path by recursing up through Parent, and Search walks the tree
 * depth-first, comparing each element's path with the one given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BRIVIRIO.Utility
{
    public static class XElementExtension
    {
        public static XElement Search(this IEnumerable<XElement> elements, string fullPath)
        {
            foreach (var target in elements)
            {
                var result = target.Search(fullPath);

                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// The path is absolute, not relative to element: searching from b for "b,c" finds nothing,
        /// and "a,b,c" is needed. Returns the first match in document order, or null.
        /// </summary>
        public static XElement Search(this XElement element, string fullPath)
        {
            if (element.GetFullPath() == fullPath)
            {
                return element;
            }

            foreach (var child in element.Elements())
            {
                if (child.GetFullPath() == fullPath)
                {
                    return child;
                }

                var result = child.Search(fullPath);

                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// For &lt;a&gt;&lt;b&gt;&lt;c/&gt;&lt;/b&gt;&lt;/a&gt;, c gives "a,b,c". Names come from
        /// XName.ToString, so a namespaced element appears as "{uri}local".
        /// </summary>
        public static string GetFullPath(this XElement element)
        {
            var parent = element.Parent;
            var name = element.Name.ToString();

            if (parent == null)
            {
                return name;
            }

            return string.Join(",", parent.GetFullPath(), name);
        }
    }
}
