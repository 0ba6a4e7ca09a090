/*
 * Gathers exceptions and renders them in two forms. The long form gives each exception's type name
 * and the messages of its whole inner-exception chain. The short form is a bulleted list of
 * top-level messages.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Elroto.Tools.SystemCheck.Model {
    public class ErrorInfo {
        private const string BULLET = " ∙ ";

        private readonly List<Exception> _exceptionList = new List<Exception>();

        public void AddException(Exception ex) {
            _exceptionList.Add(ex);
        }

        public static string GetDeepExceptionMessages(Exception ex) {
            var exMsgs = new StringBuilder();
            // Follows InnerException links until null, so each nested cause's message gets its own
            // line.
            for (Exception e = ex; e != null; e = e.InnerException) {
                exMsgs.AppendLine(e.Message);
            }

            return exMsgs.ToString();
        }

        public string GetErrorsAsLongText() {
            var sb = new StringBuilder();
            foreach (var ex in _exceptionList) {
                sb.AppendLine("Exception occured of type " + ex.GetType().Name);
                sb.AppendLine(GetDeepExceptionMessages(ex));
            }

            return sb.ToString();
        }

        public string GetErrorsAsShortText() {
            // Line breaks are added only when there are at least two exceptions. A single error
            // therefore stays one bullet line with no trailing newline.
            var newLine = _exceptionList.Count > 1 ? "\r\n" : string.Empty;
            string ret = string.Empty;
            foreach (Exception ex in _exceptionList) {
                ret += BULLET+ex.Message + newLine;
            }

            return ret;
        }
    }
}
