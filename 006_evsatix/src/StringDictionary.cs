/*
 * Keeps values under trimmed, non-empty names and remembers an order for those names, so
 * enumeration yields values in that order rather than in hash order. A dictionary holds the values
 * and a linked list holds the names. The indexer setter and the Add helper update both together,
 * and Remove deletes from both. The public head, tail, before and after methods all pass through
 * two private helpers that place a name relative to another name already in the list.
 */
namespace evsatix
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class StringDictionary<VALUE> : IEnumerable<VALUE>
    {
        private Dictionary<string, VALUE> _dict;
        /// <summary>
        /// Holds exactly the keys of _dict, in enumeration order.
        /// </summary>
        private LinkedList<string> _names;

        public StringDictionary()
        {
            _dict = new Dictionary<string, VALUE>();
            _names = new LinkedList<string>();
        }

        public int Count { get { return _dict.Count; } }

        public VALUE this[string name]
        {
            get
            {
                // Reads do not trim the name, so a name stored as "a" is not found with " a ".
                if (_dict.TryGetValue(name, out VALUE val))
                {
                    return val;
                }
                else
                {
                    return default(VALUE);
                }
            }
            set
            {
                // Null values and blank names are ignored. Names are trimmed, so " a " and "a"
                // share one entry.
                if (value != null)
                {
                    name = name?.Trim();
                    if (!String.IsNullOrEmpty(name))
                    {
                        if (_dict.ContainsKey(name))
                        {
                            // An existing name keeps its place in the order. Only new names go to
                            // the tail.
                            _dict[name] = value;
                        }
                        else
                        {
                            _dict.Add(name, value);
                            _names.AddLast(name);
                        }
                    }
                }
            }
        }

        public IEnumerator<VALUE> GetEnumerator()
        {
            foreach (var name in _names)
            {
                // Each name in _names is a key in _dict, so this lookup finds its value.
                yield return _dict[name];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public IEnumerator<string> GetNameEnumerator() { return _names.GetEnumerator(); }

        public List<string> GetNameList() {  return _names.ToList(); }

        /// <summary>
        /// Returns false only for a null value or a blank name. A name that already exists gets the
        /// new value and loses its old list node, so it is placed again. If pos is blank or not
        /// found, the name goes to the head when before is true and to the tail otherwise.
        /// </summary>
        private bool Add(string pos, bool before, string name, VALUE val)
        {
            if (val != null)
            {
                name = name?.Trim();
                if (!String.IsNullOrEmpty(name))
                {
                    if (_dict.ContainsKey(name))
                    {
                        _dict[name] = val;
                        _names.Remove(name);
                    }
                    else
                    {
                        _dict.Add(name, val);
                    }
                    // Re-adding with pos equal to name finds no node, because it was just removed.
                    // For example, with [a,b], AddAfter("a","a",v) gives [b,a].
                    pos = pos?.Trim();
                    var m = String.IsNullOrEmpty(pos) ? null : this._names.Find(pos);
                    if (m != null)
                    {
                        if (before)
                        {
                            _names.AddBefore(m, name);
                        }
                        else
                        {
                            _names.AddAfter(m, name);
                        }
                    } else
                    {
                        if (before)
                        {
                            _names.AddFirst(name);
                        }
                        else
                        {
                            _names.AddLast(name);
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike Add, there is no head or tail fallback. Nothing changes and the result is false
        /// unless both name and pos exist.
        /// </summary>
        private bool Move(string pos, bool before, string name)
        {
            name = name?.Trim();
            if (!String.IsNullOrEmpty(name) && _dict.ContainsKey(name))
            {
                pos = pos?.Trim();
                var m = String.IsNullOrEmpty(pos) ? null : this._names.Find(pos);
                if (m != null)
                {
                    // Moving a name relative to itself leaves the order unchanged.
                    if (pos == name)
                    {
                        return true;
                    }
                    _names.Remove(name);
                    if (before)
                    {
                        _names.AddBefore(m, name);
                    }
                    else
                    {
                        _names.AddAfter(m, name);
                    }
                    return true;
                }
            }
            return false;
        }

        public bool AddHead(string name, VALUE val) { return Add(null, true, name, val); }
        public bool AddTail(string name, VALUE val) { return Add(null, false, name, val); }
        public bool AddBefore(string pos, string name, VALUE val) { return Add(pos, true, name, val); }
        public bool AddAfter(string pos, string name, VALUE val) { return Add(pos, false, name, val); }
        public bool MoveBefore(string pos, string name) { return Move(pos, true, name); }
        public bool MoveAfter(string pos, string name) { return Move(pos, false, name); }

        /// <summary>
        /// The name is not trimmed here, and a missing name returns default(VALUE).
        /// </summary>
        public VALUE Remove(string name)
        {
            if (_dict.TryGetValue(name, out VALUE val))
            {
                _dict.Remove(name);
                _names.Remove(name);
                return val;
            }
            else
            {
                return default(VALUE);
            }
        }
    }
}
