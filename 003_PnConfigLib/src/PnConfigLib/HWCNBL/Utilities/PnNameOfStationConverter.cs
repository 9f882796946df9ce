using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PnConfigLib.HWCNBL.Utilities
{
    /// <summary>
    /// Converts names to PROFINET names of station: lower case, labels of letters, digits and
    /// hyphens separated by dots, at most 63 characters a label and 240 in all. A label with other
    /// characters is written "xn-" and the label's bootstring encoding (RFC 3492), whose basic
    /// characters are the allowed ones; a converted name converts to itself.
    /// </summary>
    internal static class PnNameOfStationConverter
    {
        private const int s_MaxLabelLength = 63;
        private const int s_MaxNameLength = 240;

        internal enum DnsNameConvertStatus
        {
            OK = 0,
            CpuNameLengthExceeded = 1,
            EmptyName = 2
        }

        /// <summary>
        /// The two unused parameters are kept for the callers' form.
        /// </summary>
        internal static DnsNameConvertStatus EncodePnNameOfStation(string name, object unused1, object unused2, out string pnName, bool allowLeadingNumber = true)
        {
            // pnName stays null for every status but OK.
            pnName = null;
            if (string.IsNullOrEmpty(name))
            {
                return DnsNameConvertStatus.EmptyName;
            }

            var labels = new List<string>();
            // Lower-casing comes first, so upper-case letters never force encoding. Split keeps
            // empty labels, and an empty label becomes "xn-".
            foreach (string label in name.ToLower(CultureInfo.InvariantCulture).Split('.'))
            {
                // A label of basic characters is still encoded if it starts or ends with a hyphen,
                // or starts with a digit when allowLeadingNumber is false.
                bool plain = label.Length > 0 && label.All(IsBasic) && label[0] != '-' && label[label.Length - 1] != '-'
                    && (allowLeadingNumber || !char.IsDigit(label[0]));
                string encoded = plain ? label : "xn-" + Bootstring(label);
                // The limit is checked after encoding, because the prefix and the encoding
                // lengthen the label.
                if (encoded.Length > s_MaxLabelLength)
                {
                    return DnsNameConvertStatus.CpuNameLengthExceeded;
                }

                labels.Add(encoded);
            }

            string result = string.Join(".", labels);
            // The total counts the dots between labels.
            if (result.Length > s_MaxNameLength)
            {
                return DnsNameConvertStatus.CpuNameLengthExceeded;
            }

            pnName = result;
            return DnsNameConvertStatus.OK;
        }

        private static bool IsBasic(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-';
        }

        private static char Digit(int d)
        {
            // Digits 0 to 25 map to 'a' to 'z', and 26 to 35 map to '0' to '9'.
            return (char)(d < 26 ? 'a' + d : '0' + d - 26);
        }

        private static string Bootstring(string label)
        {
            // n starts at 0 rather than 128, because characters below 128 such as '_' are not
            // basic here and must be encoded too.
            const int tMin = 1, tMax = 26, skew = 38, damp = 700, baseValue = 36;
            var output = new StringBuilder(new string(label.Where(IsBasic).ToArray()));
            int basicCount = output.Length, handled = basicCount, n = 0, delta = 0, bias = 72;
            if (basicCount > 0)
            {
                // The delimiter is written only when basic characters came before it.
                output.Append('-');
            }

            while (handled < label.Length)
            {
                // This is the smallest code point not yet handled; handled rises with each encoded
                // character, so the loop ends.
                int m = label.Where(c => !IsBasic(c) && c >= n).Min(c => (int)c);
                delta += (m - n) * (handled + 1);
                n = m;
                foreach (char c in label)
                {
                    if (IsBasic(c) || c < n)
                    {
                        delta++;
                    }

                    if (c == n && !IsBasic(c))
                    {
                        int q = delta;
                        for (int k = baseValue; ; k += baseValue)
                        {
                            int t = k <= bias ? tMin : k >= bias + tMax ? tMax : k - bias;
                            if (q < t)
                            {
                                break;
                            }

                            output.Append(Digit(t + (q - t) % (baseValue - t)));
                            q = (q - t) / (baseValue - t);
                        }

                        output.Append(Digit(q));
                        // The first adaptation divides by damp, and later ones divide by 2.
                        delta = handled == basicCount ? delta / damp : delta / 2;
                        delta += delta / (handled + 1);
                        int kk = 0;
                        for (; delta > ((baseValue - tMin) * tMax) / 2; kk += baseValue)
                        {
                            delta /= baseValue - tMin;
                        }

                        bias = kk + (baseValue - tMin + 1) * delta / (delta + skew);
                        delta = 0;
                        handled++;
                    }
                }

                // After a pass, delta and n step past the code point just handled.
                delta++;
                n++;
            }

            return output.ToString();
        }
    }
}
