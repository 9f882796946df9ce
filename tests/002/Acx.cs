extern alias DataHandler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Text = DataHandler::Resources.StringTable;

namespace Tests.Part002
{
    /// <summary>
    /// Builds ACX fixtures at the paths that the part's own accessors give, so no name is read:
    /// the elements that a path of named steps and equality predicates ("and"-joined) selects.
    /// </summary>
    internal static class Acx
    {
        /// <summary>The path by which AcxXmlHelper.ReadValueList reads a group's const.</summary>
        public static string Values(string group, string constName) => Text.ResourceText0() + group + Text.ResourceText1() + constName + Text.ResourceText2();

        /// <summary>The path by which AcxXmlHelper.ReadFirstValue reads a component's const.</summary>
        public static string FirstValue(string group, string component, string constName) =>
            Text.ResourceText0() + group + Text.ResourceText3() + component + Text.ResourceText4() + constName + Text.ResourceText2();

        /// <summary>Adds what the path needs and gives its last step the values, one element each.</summary>
        public static List<XElement> Put(XDocument doc, string path, params string[] values)
        {
            // Any failure, including the final check, surfaces as NotSupportedException, so the
            // path is never echoed.
            try
            {
                XContainer current = doc;
                bool deep = false;
                // Splitting ignores slashes inside predicates and quotes, so a step keeps its own
                // child paths.
                List<string> steps = Split(path, "/");
                for (int i = 0; i < steps.Count; i++)
                {
                    string step = steps[i].Trim();
                    if (step.StartsWith("child::"))
                        step = step.Substring(7);
                    if (step.StartsWith("descendant"))
                    {
                        deep = true;
                        step = step.Substring(step.IndexOf("::") + 2);
                    }
                    // An empty step comes from "//" and makes the next step search all
                    // descendants. The first empty step is the leading "/" of an absolute path,
                    // hence the i > 0 check.
                    if (step.Length == 0 || step == "." || step == "..")
                    {
                        deep = step.Length == 0 && i > 0;
                        current = step == ".." ? current.Parent : current;
                        continue;
                    }
                    // A descendant step in an empty document needs a root to create under.
                    if (deep && doc.Root == null)
                        doc.Add(new XElement("ACX"));
                    IEnumerable<XElement> scope = deep ? current.Descendants() : current.Elements();
                    // An element matches when evaluating the step from its parent, or from the
                    // document for the root, selects it. XPath itself thereby checks the
                    // predicates.
                    List<XElement> found = scope.Where(e => ((XNode)e.Parent ?? e.Document).XPathSelectElements(step).Contains(e)).ToList();
                    // New elements go beside the first match, otherwise under the current node.
                    // The exception is a descendant step from the document, which goes under the
                    // root.
                    XContainer parent = found.Count > 0 ? (XContainer)found[0].Parent ?? doc : deep && current == doc ? doc.Root ?? (XContainer)doc : current;
                    bool last = i == steps.Count - 1;
                    // The last step needs one element per value, and at least one; every other
                    // step needs exactly one.
                    while (found.Count < (last ? Math.Max(1, values.Length) : 1))
                        found.Add(Create(parent, step));
                    for (int k = 0; last && k < values.Length; k++)
                    {
                        // Only text is replaced, so children and attributes added by predicates
                        // stay.
                        found[k].Nodes().OfType<XText>().ToList().ForEach(t => t.Remove());
                        found[k].AddFirst(values[k]);
                    }
                    current = found[0];
                    deep = false;
                }
                // The whole path is selected again to prove that the built tree satisfies it.
                List<XElement> selected = doc.XPathSelectElements(path).ToList();
                if (selected.Count == 0 || selected.Count < values.Length)
                    throw new InvalidOperationException();
                return selected;
            }
            catch (Exception)
            {
                // The path itself stays unprinted.
                throw new NotSupportedException("The fixture builder does not know this path's form.");
            }
        }

        private static XElement Create(XContainer parent, string step)
        {
            int open = step.IndexOf('[');
            XElement element = new XElement(open < 0 ? step : step.Substring(0, open));
            parent.Add(element);
            // Top-level predicates are found by bracket depth, skipping quoted text, and each one
            // is split at " and ".
            for (int depth = 0, start = 0, i = open; open >= 0 && i < step.Length; i++)
            {
                if (step[i] == '\'' || step[i] == '"')
                    i = step.IndexOf(step[i], i + 1);
                else if (step[i] == '[' && depth++ == 0)
                    start = i + 1;
                else if (step[i] == ']' && --depth == 0)
                    Split(step.Substring(start, i - start), " and ").ForEach(condition => Apply(element, condition));
            }
            return element;
        }

        /// <summary>Makes one condition of a predicate true: a position, an attribute, the text or a child path.</summary>
        private static void Apply(XElement element, string condition)
        {
            // Only the first alternative of an "or" is made true, which is enough to satisfy the
            // predicate.
            condition = Split(condition, " or ")[0].Trim();
            string value = "";
            int call = condition.IndexOf('(');
            // A function call before any '=' is rewritten as a plain comparison on its first
            // argument.
            if (call > 0 && !condition.Substring(0, call).Contains('='))
            {
                // contains(a, 'v'), starts-with(a, 'v'), normalize-space(a) = 'v': as a = 'v'
                List<string> arguments = Split(condition.Substring(call + 1, condition.LastIndexOf(')') - call - 1), ",");
                List<string> compared = Split(condition, "=");
                value = (arguments.Count > 1 ? arguments[1] : compared.Count > 1 ? compared[1] : "").Trim().Trim('\'', '"');
                condition = arguments[0].Trim() + "='" + value + "'";
            }
            List<string> sides = Split(condition, "=");
            string left = sides[0].Trim();
            value = sides.Count > 1 ? sides[1].Trim().Trim('\'', '"') : "";
            // Positional conditions need no content, because Put supplies the element count.
            if (int.TryParse(left, out _) || left.StartsWith("position()") || left.StartsWith("last()"))
                return;
            List<string> parts = Split(left, "/");
            XElement at = element;
            foreach (string part in parts.Take(parts.Count - 1).Select(p => p.Trim()))
                at = part == "." ? at : at.XPathSelectElement(part) ?? Create(at, part);
            string end = parts[parts.Count - 1].Trim();
            if (end.StartsWith("@"))
                at.SetAttributeValue(end.Substring(1), value);
            else if (end == "." || end == "text()")
                at.Add(value);
            else
                Create(at, end).AddFirst(value);
        }

        /// <summary>Splits at the separator outside quotes and brackets.</summary>
        private static List<string> Split(string text, string separator)
        {
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\'' || text[i] == '"')
                    i = text.IndexOf(text[i], i + 1);
                else if (text[i] == '[' || text[i] == '(')
                    depth++;
                else if (text[i] == ']' || text[i] == ')')
                    depth--;
                else if (depth == 0 && string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + separator.Length;
                    // The loop's increment then lands on the first character after the separator.
                    i = start - 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }
    }
}
