/*
 * Treats a slash-separated data path as a sequence of segments. Callers walk it head-first with
 * First and SkipFirst, join it back with ToPath, or concatenate two paths with +.
 */
using System.Collections.Generic;
using System.Linq;

namespace Warship.Models.Event
{
    public class DataPath
    {
        private readonly IEnumerable<string> _segments;

        public DataPath(string path)
        {
            // "ships/3/hull" splits into three segments; a leading, trailing or doubled slash adds
            // empty segments.
            _segments = path.Split('/').ToList();
        }

        public DataPath(IEnumerable<string> path)
        {
            // The sequence is stored as given, so SkipFirst and + build on it lazily.
            _segments = path;
        }

        public string First()
        {
            return _segments.FirstOrDefault();
        }

        public DataPath SkipFirst()
        {
            IEnumerable<string> path = _segments.Skip(1);

            return new DataPath(path);
        }

        /// <summary>
        /// A path with no segments, or with only empty ones such as the path from an empty string,
        /// counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            return _segments.All(string.IsNullOrEmpty);
        }

        public string ToPath()
        {
            return string.Join("/", _segments.ToArray());
        }

        public static DataPath operator +(DataPath value1, DataPath value2)
        {
            return new DataPath(value1._segments.Concat(value2._segments));
        }

        public static implicit operator DataPath(string value)
        {
            return new DataPath(value);
        }
    }
}
