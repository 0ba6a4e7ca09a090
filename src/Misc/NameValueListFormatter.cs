/*
 * Collects name/value pairs in the order they are added. It renders them as one text block with
 * one line per pair: the name, a colon, then enough spaces that every value starts in the same
 * column.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Elroto.Tools.SystemCheck.Misc {
    public class NameValueListFormatter {
        private readonly List<NameValueItem> _nameValueItems = new List<NameValueItem>();

        private class NameValueItem {
            public string Name { get; set; }
            public string Value { get; set; }

            /// <summary>
            /// Pads with maxNameLenght minus the name length in spaces. With width 8, the name
            /// "Host" (4 characters) gets 4 spaces, giving "Host:    value".
            /// </summary>
            public string PrettyPrint(int maxNameLenght) {
                var spaces = string.Empty;
                for (int i = 0; i < maxNameLenght - Name.Length; i++) {
                    spaces = spaces + " ";
                }
                return string.Format("{0}:{1}{2}", Name, spaces, Value);
            }
        }

        private int _maxNameLength;

        public void AddAttribute(string name) {
            // A pair added without a value always shows the literal "<NULL>".
            AddAttribute(name, "<NULL>");
        }

        public void AddAttribute(string name, object value) {
            string val = Convert.ToString(value);
            // A null value, or one that converts to an empty string, is shown as "empty" so that
            // no line ends right after its padding.
            if (string.IsNullOrEmpty(val)) {
                val = "empty";
            }

            _nameValueItems.Add(new NameValueItem { Name = name, Value = val });
            // Keeps the width one above the longest name so far, which gives every name at least
            // one space after its colon. For example, adding "Host" sets the width to 5, and
            // adding "Version" afterwards raises it to 8.
            if (name.Length >= _maxNameLength) {
                _maxNameLength = name.Length + 1;
            }
        }

        public string GetAsPrettyText() {
            var lstr = new StringBuilder();
            foreach (var nameValueItem in _nameValueItems) {
                lstr.AppendLine(nameValueItem.PrettyPrint(_maxNameLength));
            }

            // Trim removes the newline after the last line, so callers can use AppendLine without
            // getting an extra blank line.
            return lstr.ToString().Trim();
        }
    }
}
