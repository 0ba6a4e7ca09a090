/*
 * Wraps the version resource of a file on disk. Instances are created only through
 * GetFileVersionInfo, which returns null when the path is empty or the file is missing. The
 * wrapper turns the file version into a Version object and builds a short label of product name
 * and version for display. It also adds the resource fields as name/value rows to a
 * NameValueListFormatter for export.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Elroto.Tools.SystemCheck.Misc;

namespace Elroto.Tools.SystemCheck.Model {
    public class SCFileVersionInfo {
        private FileVersionInfo _fileVersionInfo;

        private SCFileVersionInfo(FileVersionInfo fvi) {
            _fileVersionInfo = fvi;
        }

        public static SCFileVersionInfo GetFileVersionInfo(string path) {
            SCFileVersionInfo fvi = null;
            if ((!string.IsNullOrEmpty(path)) && File.Exists(path)) {
                // Callers must handle a null result, because it is the only signal that no file
                // was found.
                fvi = new SCFileVersionInfo(FileVersionInfo.GetVersionInfo(path));
            }

            return fvi;
        }

        public FileVersionInfo FVI {
            get { return _fileVersionInfo; }
        }

        public Version FileVersion {
            get {
                Version ver = null;
                if(_fileVersionInfo != null) {
                    // Returns null when the file version text is missing or cannot be parsed,
                    // since GetVersionFromString catches the parse error.
                    ver = VersionHelper.GetVersionFromString(_fileVersionInfo.FileVersion);
                }
                return ver;
            }
        }

        public string DetectionText {
            get {
                string ret = string.Empty;
                if (_fileVersionInfo != null) {
                    // Falls back to the file name without extension when no product name is set.
                    ret = _fileVersionInfo.ProductName;
                    if(string.IsNullOrEmpty(ret)) {
                        ret = Path.GetFileNameWithoutExtension(_fileVersionInfo.FileName);
                    }
                    if (!string.IsNullOrEmpty(_fileVersionInfo.ProductVersion)) {
                        ret += string.Format(CultureInfo.InvariantCulture, " ({0})", VersionHelper.PrettyPrintVersion(_fileVersionInfo.ProductVersion));
                    }
                }
                return ret;
            }
        }

        public void AddToNameValueListFormatter(string attributeName, NameValueListFormatter nvl) {
            // FileInfo - Attribute Header
            // Attribute.FileVersion
            // Attribute.FileDescription
            // Attribute.CompanyName
            // Attribute.InternalName
            // Attribute.Language
            // Attribute.OriginalFilename
            // Attribute.ProductName
            // Attribute.ProductVersion
            if((_fileVersionInfo != null) && (nvl != null)) {
                // Nothing is added when either the wrapped info or the formatter is null. The
                // first row, such as "*** Driver ***", marks which item the following rows belong
                // to, and null or empty fields appear as "empty".
                nvl.AddAttribute("File Info", string.Format(CultureInfo.InvariantCulture, "*** {0} ***", attributeName));
                nvl.AddAttribute("File Info - File Version", _fileVersionInfo.FileVersion);
                nvl.AddAttribute("File Info - Description", _fileVersionInfo.FileDescription);
                nvl.AddAttribute("File Info - Company", _fileVersionInfo.CompanyName);
                nvl.AddAttribute("File Info - Internal Name", _fileVersionInfo.InternalName);
                nvl.AddAttribute("File Info - Language", _fileVersionInfo.Language);
                nvl.AddAttribute("File Info - Original Filename", _fileVersionInfo.OriginalFilename);
                nvl.AddAttribute("File Info - Product Name", _fileVersionInfo.ProductName);
                nvl.AddAttribute("File Info - Product Version", _fileVersionInfo.ProductVersion);
            }
        }
    }
}
