/*
 * Builds the plain-text export of a system check. It has three sections in order: a column-aligned
 * table of all system requirements with translated texts, then a block of host, user, date, time,
 * version and overall status values, then technical details for each requirement using the
 * catalog's default texts. GetAsText reads the four header texts first, because the column widths
 * start from their lengths. It then appends the sections to one StringBuilder, and any exception
 * stops the export and appends the failure reason after whatever was already built.
 */
using System;
using System.Linq;
using System.Text;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model {
	public class ModelExporter {
		// a column info holds the information for the maximum length of all columns
		private class ColumnInfo {
			public int StatusMaxLength { get; set; }
			public int DescriptionMaxLength { get; set; }
			public int RecommendedMaxLength { get; set; }
			public int DetectedMaxLength { get; set; }

            /// <summary>
            /// The sum of the four column widths, each already including its separating space. It
            /// is used as the length of the dashed lines around the table.
            /// </summary>
            public int RowLength {
			    get {
			        return StatusMaxLength + DescriptionMaxLength + RecommendedMaxLength + DetectedMaxLength;
			    }
			}
		}

		private const string DIVIDER = "-------------------------------------------------------------";
		private const string LINES = "\r\n\r\n";
		private const string DIVIDERANDLINES = DIVIDER + LINES;

		protected SCModel Model { get; set; }

		/// <summary>
		/// The header texts stay empty until GetAsText fills them. GetColumnMaxLengths must
		/// therefore not run before that.
		/// </summary>
		string _statusHeaderText = string.Empty;
		string _descriptionHeaderText = string.Empty;
		string _recommendedHeaderText = string.Empty;
		string _detectedHeaderText = string.Empty;
	
		public ModelExporter(SCModel model) {
			Model = model;
		}

		public string GetAsText() {
			var sb = new StringBuilder();
			try {
				_statusHeaderText = TextCatalogProvider.Instance.GetTranslatedText("ctrlListView.Status");
				_descriptionHeaderText = TextCatalogProvider.Instance.GetTranslatedText("ctrlListView.SystemRequirement");
				_recommendedHeaderText = TextCatalogProvider.Instance.GetTranslatedText("ctrlListView.Recommended");
				_detectedHeaderText = TextCatalogProvider.Instance.GetTranslatedText("ctrlListView.Detected");

				// The section order is fixed here: result table, then machine information, then
				// per-requirement details.
				CreateSystemCheckResults(sb);
				CreateTechnicalHeader(sb);
				CreateTechnicalDetails(sb);
			}
			catch (Exception ex) {
				// Text already written stays in sb, so the failure reason follows any sections
				// that were completed.
				sb.AppendLine("Export failed. Reason: " + ErrorInfo.GetDeepExceptionMessages(ex));
			}

			return sb.ToString();
		}

		private void CreateSystemCheckResults(StringBuilder sb) {
			// Widths are computed once up front, so the header row and every data row use the same
			// padding.
			ColumnInfo colInfo = GetColumnMaxLengths();

			sb.AppendLine();
			sb.AppendLine(LongDivider(colInfo.RowLength));
			sb.Append(FormatText(_statusHeaderText, colInfo.StatusMaxLength));
			sb.Append(FormatText(_descriptionHeaderText, colInfo.DescriptionMaxLength));
			sb.Append(FormatText(_recommendedHeaderText, colInfo.RecommendedMaxLength));
			sb.Append(FormatText(_detectedHeaderText, colInfo.DetectedMaxLength));
			sb.AppendLine();
			sb.AppendLine(LongDivider(colInfo.RowLength));
			foreach (var sysreq in Model.AllSystemRequirements) {
				// Each cell is padded to its column width plus one space, so adjacent columns
				// never run together.
				var row = string.Format("{0}{1}{2}{3}", FormatText(sysreq.StatusUI, colInfo.StatusMaxLength),
									FormatText(sysreq.DescriptionUI, colInfo.DescriptionMaxLength),
									FormatText(sysreq.RecommendedUI, colInfo.RecommendedMaxLength),
									FormatText(sysreq.DetectedUI, colInfo.DetectedMaxLength));
				sb.AppendLine(row);
			}
			// Append followed by the first AppendLine closes the divider line. The remaining
			// AppendLine calls leave blank lines before the technical header.
			sb.Append(LongDivider(colInfo.RowLength));
			sb.AppendLine();
			sb.AppendLine();
			sb.AppendLine();
			sb.AppendLine();
		}

		private void CreateTechnicalDetails(StringBuilder sb) {
			foreach (var sysreq in Model.AllSystemRequirements) {
				// Uses default texts for both the requirement description and the status name,
				// looked up as "TStatus." plus the enum name, for example "TStatus.OK".
				var header = string.Format("{0} - {1}", TextCatalogProvider.Instance.GetDefaultText(sysreq.DescriptionId),
					TextCatalogProvider.Instance.GetDefaultText("TStatus." + sysreq.Status));
				sb.AppendLine(DIVIDER);
				sb.AppendLine(header);
				sb.AppendLine(DIVIDER);
				// GetExportText lists every detected entity, not only the relevant ones, plus the
				// long error text when errors were recorded.
				sb.AppendLine(sysreq.GetExportText());
			}

			sb.AppendLine(DIVIDERANDLINES);
		}

		private void CreateTechnicalHeader(StringBuilder sb) {
			sb.AppendLine(LINES);
			sb.AppendLine(DIVIDER);
			sb.AppendLine("Technical Details");
			sb.AppendLine(DIVIDERANDLINES);
			NameValueListFormatter nvl = new NameValueListFormatter();
			nvl.AddAttribute(TextCatalogProvider.Instance.GetDefaultText("export.hostName"), Environment.MachineName);
			nvl.AddAttribute(TextCatalogProvider.Instance.GetDefaultText("export.user"),
			                 string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\\{1}",
			                               Environment.UserDomainName, Environment.UserName));
			// Date and time come from two separate DateTime.Now reads, each formatted with the
			// current culture's short pattern.
			nvl.AddAttribute(TextCatalogProvider.Instance.GetDefaultText("export.date"), DateTime.Now.ToShortDateString());
			nvl.AddAttribute(TextCatalogProvider.Instance.GetDefaultText("export.time"), DateTime.Now.ToShortTimeString());
			// The same product version text as the assembly's informational version.
			nvl.AddAttribute(TextCatalogProvider.Instance.GetDefaultText("export.version"), VersionInfo.cProductVersionInfo);
            // The runtime version is passed as an object and turned into text by
            // NameValueListFormatter through Convert.ToString.
            nvl.AddAttribute(TextCatalogProvider.Instance.GetDefaultText("export.dotnetver"), Environment.Version);
             nvl.AddAttribute(TextCatalogProvider.Instance.GetDefaultText("export.overallStatus"),
				TextCatalogProvider.Instance.GetDefaultText("TStatus." + Model.OverallStatus));
			sb.AppendLine(DIVIDER);
			sb.AppendLine("Misc Information");
			sb.AppendLine(DIVIDER);
			// GetAsPrettyText aligns all values in this block after the longest label.
			sb.AppendLine(nvl.GetAsPrettyText());
			sb.AppendLine(DIVIDERANDLINES);
		}

		/// <summary>
		/// Takes the text and formats it to be displayed always with the same length. The length depends
		/// on all texts to be displayed in a column.
		/// </summary>
		/// <param name="text">text to be displayed</param>
		/// <param name="maxLength">maximal number of chars (length)</param>
		/// <returns>formatted text</returns>
		private static string FormatText(string text, int maxLength) {
			// A null or empty text becomes maxLength spaces. A text longer than maxLength makes
			// missingChars negative, so the loop adds nothing and the text is kept whole. For
			// example, "OK" with width 7 becomes "OK" followed by 5 spaces.
			int missingChars = 0;
			StringBuilder sb = new StringBuilder(string.Empty);
			if (string.IsNullOrEmpty(text)) {
				missingChars = maxLength;
			}
			else {
				missingChars = maxLength - text.Length;
				sb.Append(text);
			}

			// pad right
			for (int i = 0; i < missingChars; i++) {
				sb.Append(' ');
			}

			return sb.ToString();
		}

		private ColumnInfo GetColumnMaxLengths() {
			// Widths start from the header lengths, so no column is narrower than its header, even
			// when all values are shorter or null.
			ColumnInfo colInfo = new ColumnInfo {
				StatusMaxLength = _statusHeaderText.Length,
				DescriptionMaxLength = _descriptionHeaderText.Length,
				RecommendedMaxLength = _recommendedHeaderText.Length,
				DetectedMaxLength = _detectedHeaderText.Length,
			};

			// iterate thru all items to find out the maximum lengths of the columns
			foreach (var sysreq in Model.AllSystemRequirements) {
				// Each UI property is read through the text catalog on every access, and null
				// values are skipped rather than counted as zero.
				if ((sysreq.StatusUI != null) && (sysreq.StatusUI.Length > colInfo.StatusMaxLength))
					colInfo.StatusMaxLength = sysreq.StatusUI.Length;
				if ((sysreq.DescriptionUI != null) && (sysreq.DescriptionUI.Length > colInfo.DescriptionMaxLength))
					colInfo.DescriptionMaxLength = sysreq.DescriptionUI.Length;
				if ((sysreq.RecommendedUI != null) && (sysreq.RecommendedUI.Length > colInfo.RecommendedMaxLength))
					colInfo.RecommendedMaxLength = sysreq.RecommendedUI.Length;
				if ((sysreq.DetectedUI != null) && (sysreq.DetectedUI.Length > colInfo.DetectedMaxLength))
					colInfo.DetectedMaxLength = sysreq.DetectedUI.Length;
            }

			// colInfo contains now the info about the longest strings for each column
			// we need some extra whitespace in between to differentiate 2 columns
			colInfo.StatusMaxLength += 1;
			colInfo.DescriptionMaxLength += 1;
			colInfo.RecommendedMaxLength += 1;
            colInfo.DetectedMaxLength += 1;

			return colInfo;
		}

		/// <summary>
		/// Builds a run of length dashes. A length of zero or less gives an empty string.
		/// </summary>
		static private string LongDivider(int length) {
			string divider = string.Empty;
			for (int i=0; i<length;i++) {
				divider = divider + '-';
			}

			return divider;
		}
	}
}
