/*
 * Writes a text to a fixed file name in the user's temp folder and opens that file with Notepad.
 * Any failure while writing or starting the process is reported in an error box that uses
 * translated caption and message texts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Misc {
    public static class TextExporter {
        private const string NOTEPADEXE = "notepad.exe";
        private const string TEMPFILENAME = "SystemCheck.txt";

        public static void ExportAndShowInNotepad(string text) {
            try {
                string fileName = Path.GetTempPath();
                fileName = Path.Combine(fileName, TEMPFILENAME);
                if (File.Exists(fileName)) {
                    // The file is deleted before writing because AppendAllText adds to an existing
                    // file. Without the delete, each export would be appended after the previous
                    // one.
                    File.Delete(fileName);
                }

                File.AppendAllText(fileName, text, Encoding.UTF8);
                Process.Start(NOTEPADEXE, fileName);
            }
            catch (Exception ex) {
                string msg = TextCatalogProvider.Instance.GetTranslatedText("export.error");
                msg = msg + "\r\n\r\n" + ex.Message;
                string caption = TextCatalogProvider.Instance.GetTranslatedText("export.title");
                // The exception message is appended after a blank line so the user sees the
                // concrete reason below the generic translated error text.
                MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
