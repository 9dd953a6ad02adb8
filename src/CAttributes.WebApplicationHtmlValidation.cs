/*
 * Validates HTML text and reports each problem as an error object. CHtmlValidatorBase.Validate
 * reads a CHtmlValidationOptions, then either counts opening and closing tags with a regular
 * expression or parses the content with HtmlAgilityPack. The parser path collects parse errors and
 * can also flag anchors that have no target. Each problem becomes a CHtmlValidationError holding a
 * plain message or a CHtmlValidationParseError holding code, line, position and source.
 * CHtmlValidationResult stores the errors, sets Success only when none were added, and renders
 * them to text through each error's own ToErrorString. An exception thrown during validation is
 * recorded as one more error and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

using HtmlAgilityPack;


using Welravia.Library;
using Welravia.Library.Attributes;
using Welravia.Library.Entities;
using Welravia.Library.Utils;

using System.Text;
using System.Text.RegularExpressions;

using WebApplication.Base.BusinessObject;

namespace WebApplication.Base
{
    namespace BusinessObject
    {
        [Serializable]
        public enum enColCHtmlValidationOptions
        {
            Content = 2,
            IsValidateStructure = 4,
            IsValidateAnchorLinks = 6,
            UseSimpleRegex = 8
        }

        public class CHtmlValidatorBase
        {
            public CHtmlValidatorBase()
            {
            }

            /// <summary>
            /// A null options object returns a result with Success true and no errors, and when
            /// IsValidateStructure is false no check runs and the result is also a success.
            /// </summary>
            public CHtmlValidationResult Validate(CHtmlValidationOptions options)
            {
                CHtmlValidationResult ret = new CHtmlValidationResult();

                if (options != null)
                {
                    // The content is normalised through ForceString and trimmed before either
                    // check.
                    string content = CLibraryUtils.ForceString(options.Content).Trim();

                    try
                    {  
                        if (options.IsValidateStructure)
                        {
                            if (options.UseSimpleRegex)
                            {
                                //Note: Regex needs to group stuff OTHERWISE look for <body> and </body> and </body/body> result will return <body>$1</body>
                                string startAngle = System.Text.RegularExpressions.Regex.Escape("<");
                                string endAngle = System.Text.RegularExpressions.Regex.Escape(">");
                                // Builds the pattern "<([^>]+?)>", so group 1 holds the text
                                // between the brackets: "<div class='x'>" gives "div class='x'".
                                System.Text.RegularExpressions.Regex insideTag = new System.Text.RegularExpressions.Regex(string.Format("{0}({1}){2}", startAngle, "[^" + endAngle + "]+?", endAngle), System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Compiled);
                                var matches = insideTag.Matches(content);
                                var cache = new System.Collections.Generic.Dictionary<string, CHtmlTagItem>();
                                if (matches != null)
                                {
                                    foreach (Match result in matches)
                                    {
                                        string match = result.Groups[1].Value.Trim();
                                        if (!match.EndsWith("/"))
                                        //exclude self-contained tags e.g. <img ... />, <br/>, <hr/>, etc
                                        {
                                            // The tag name is the text before the first space, so
                                            // "div class='x'" gives "div" and "/div" gives "/div"
                                            // before the slash is stripped.
                                            int attrMarker = match.IndexOf(" ");
                                            string tagName = "";
                                            bool isOpenTag = true;
                                            if (attrMarker >= 0)
                                            {
                                                tagName = match.Substring(0, attrMarker);
                                            }
                                            else { tagName = match; }
                                            if (tagName.StartsWith("/"))
                                            {
                                                isOpenTag = false;
                                                tagName = tagName.TrimStart('/');
                                            }
                                            else { isOpenTag = true; }
                                            // Lowercasing makes the counts case-insensitive, so
                                            // "<P>" pairs with "</p>".
                                            string cacheKey = tagName.ToLower();
                                            if (!cache.ContainsKey(cacheKey)) { cache[cacheKey] = new CHtmlTagItem(); }
                                            var tag = cache[cacheKey];
                                            if (isOpenTag) { tag.NumStartTags++; }
                                            else { tag.NumEndTags++; }
                                        }
                                    }
                                }
                                // Only the totals per tag are compared, not nesting:
                                // "<b><i></b></i>" passes, while "<p><p></p>" reports p with OPEN:
                                // 2, CLOSE: 1, and an unclosed tag such as "<br>" written without
                                // a slash is also reported.
                                foreach (var key in cache.Keys)
                                {
                                    var cnt = cache[key];
                                    if (cnt.NumStartTags > 0 || cnt.NumEndTags > 0)
                                    {
                                        if (cnt.NumStartTags != cnt.NumEndTags)
                                        {
                                            ret.Errors.Add(new CHtmlValidationError(string.Format("'{0}' tag has mismatch for open and close tags (OPEN: {1}, CLOSE: {2})", key, cnt.NumStartTags, cnt.NumEndTags)));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                var htmldoc = new HtmlAgilityPack.HtmlDocument();
                                // OptionCheckSyntax makes the parser fill ParseErrors, which are
                                // copied into the result below.
                                htmldoc.OptionCheckSyntax = true;
                                htmldoc.LoadHtml(content);

                                foreach (var parseError in htmldoc.ParseErrors)
                                {
                                    ret.Errors.Add(new CHtmlValidationParseError(parseError));
                                }

                                if (options.IsValidateAnchorLinks)
                                {
                                    //Only check for anchor links where specified
                                    //Ignore anchor links <a href="#aaa"></a>
                                    var linkNodes = htmldoc.DocumentNode.Descendants("a").Where
                                        (
                                            x => x != null && CLibraryUtils.ForceString(x.Name) == "a"
                                            && (x.Attributes == null || (x.Attributes != null && (!x.Attributes.Contains("target") || CLibraryUtils.ForceString(x.Attributes["target"].Value) == "") && (!x.Attributes.Contains("href") || !CLibraryUtils.ForceString(x.Attributes["href"].Value).StartsWith("#"))))
                                            && IsValidHtmlAnchorLink(x)
                                        );

                                    // The filter keeps <a> nodes with a missing or empty target,
                                    // an href that is missing or does not start with "#", and
                                    // non-empty inner text. So <a href="page.html">Go</a> is
                                    // flagged, but <a href="#top">Top</a>, <a href="x"
                                    // target="_blank">X</a> and <a href="x"></a> are not.
                                    foreach (var linkNode in linkNodes)
                                    {
                                        CHtmlValidationParseError error = new CHtmlValidationParseError();
                                        error.Code = "AnchorAttributeTargetNotSpecified";
                                        error.Line = linkNode.Line;
                                        error.LinePosition = linkNode.LinePosition;
                                        error.Reason = "Anchor tag missing 'target' attribute/invalid attribute value.";
                                        error.SourceText = linkNode.OuterHtml;
                                        ret.Errors.Add(error);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Only the exception message is kept, and errors gathered before the throw
                        // stay in the list.
                        ret.Errors.Add(new CHtmlValidationError(exc.Message));
                    }

                    // Set after the try/catch, so an exception also makes Success false.
                    ret.Success = !ret.Errors.Any();
                }

                return ret;
            }

            /// <summary>
            /// Counts as a link to check only when the node has non-empty inner text, so an anchor
            /// that wraps only an image is skipped.
            /// </summary>
            protected static bool IsValidHtmlAnchorLink(HtmlNode node)
            {
                bool ret = false;

                if (node != null && CLibraryUtils.ForceString(node.InnerText) != "")
                {
                    ret = true;
                }
                else { ret = false; }

                return ret;
            }
        }

        [Serializable]
        public class CHtmlValidationOptions
        {
            public string Content { get; set; }
            public bool IsValidateStructure { get; set; }
            public bool IsValidateAnchorLinks { get; set; }
            public bool UseSimpleRegex { get; set; }

            /// <summary>
            /// By default structure is checked with the HtmlAgilityPack parser, and anchor checks
            /// are off.
            /// </summary>
            public CHtmlValidationOptions()
            {
                Content = "";
                IsValidateStructure = true;
                UseSimpleRegex = false;
                IsValidateAnchorLinks = false;
            }
        }

        [Serializable]
        public class CHtmlValidationResult
        {
            private List<CHtmlValidationErrorBase> m_errors;

            public bool Success { get; set; }
            public List<CHtmlValidationErrorBase> Errors
            {
                // Created on first read, so Errors is never null even after being set to null.
                get { if (m_errors == null) { m_errors = new List<CHtmlValidationErrorBase>(); }; return m_errors; }
                set { m_errors = value; }
            }


            public CHtmlValidationResult()
            {
                Success = true;
                Errors = new List<CHtmlValidationErrorBase>();
            }

            public string ToErrorString()
            {
                return ToErrorString(null, false);
            }

            /// <summary>
            /// With two errors, delimiter "---" and the count line on, the output is the count
            /// line, then "---" plus the first error, then "---" plus the second, each ended by a
            /// newline; without the count line the first error gets no delimiter.
            /// </summary>
            public string ToErrorString(string lineDelimiter, bool includeErrorCountLine)
            {
                StringBuilder ret = new StringBuilder();

                bool firstBlock = true;

                // A null delimiter is normalised through ForceString before being appended.
                lineDelimiter = CLibraryUtils.ForceString(lineDelimiter);

                if (includeErrorCountLine && Errors.Any())
                {
                    ret.AppendLine(string.Format("{0} error(s) found in HTML content.", Errors.Count));
                    firstBlock = false;
                }

                foreach (CHtmlValidationErrorBase error in Errors)
                {
                    if (!firstBlock) { ret.Append(lineDelimiter); }
                    else { firstBlock = false; }
                    ret.AppendLine(error.ToErrorString());
                }

                return ret.ToString();
            }
        }

        [Serializable]
        public class CHtmlValidationErrorBase
        {
            public CHtmlValidationErrorBase()
            {
            }

            /// <summary>
            /// Throws, so every error type placed in a result must override this, or ToErrorString
            /// on the result throws.
            /// </summary>
            public virtual string ToErrorString()
            {
                throw new NotImplementedException();
            }
        }

        [Serializable]
        public class CHtmlValidationError : CHtmlValidationErrorBase
        {
            public string ErrorMessage { get; set; }

            public CHtmlValidationError()
            {
                ErrorMessage = "";
            }

            public CHtmlValidationError(string msg)
            {
                ErrorMessage = msg;
            }

            public override string ToErrorString()
            {
                return CLibraryUtils.ForceString(ErrorMessage);
            }
        }

        [Serializable]
        public class CHtmlValidationParseError : CHtmlValidationErrorBase
        {
            public string Code { get; set; }
            public int Line { get; set; }
            public int LinePosition { get; set; }
            public string Reason { get; set; }
            public string SourceText { get; set; }

            public CHtmlValidationParseError()
            {
                init();
            }

            public CHtmlValidationParseError(HtmlAgilityPack.HtmlParseError parseError)
            {
                init();

                // A null parseError keeps the init defaults.
                if (parseError != null)
                {
                    this.Code = parseError.Code.ToString();
                    this.Line = parseError.Line;
                    this.LinePosition = parseError.LinePosition;
                    this.Reason = parseError.Reason;
                    this.SourceText = parseError.SourceText;
                }
            }

            private void init()
            {
                Code = null;
                // -1 for Line and LinePosition marks a position that was not supplied.
                Line = -1;
                LinePosition = -1;
                Reason = "";
                SourceText = "";
            }

            public override string ToErrorString()
            {
                StringBuilder ret = new StringBuilder();

                ret.AppendLine();
                // Starts with a blank line and prints "NA" when Code is null or empty, giving one
                // labelled line each for code, line, position, reason and source.
                ret.AppendLine(string.Format("Error Code: {0}", (CLibraryUtils.ForceString(Code) != "" ? Code : "NA")));
                ret.AppendLine(string.Format("Line: {0}", Line));
                ret.AppendLine(string.Format("Line Position: {0}", LinePosition));
                ret.AppendLine(string.Format("Reason: {0}", Reason));
                ret.AppendLine(string.Format("Source Line: '{0}'", SourceText));

                return ret.ToString();
            }
        }

        /// <summary>
        /// Per-tag counters used by the regex path of Validate, keyed by lowercased tag name.
        /// </summary>
        [Serializable]
        public class CHtmlTagItem
        {
            public int NumStartTags { get; set; }
            public int NumEndTags { get; set; }

            public CHtmlTagItem()
            {
                NumStartTags = 0;
                NumEndTags = 0;
            }
        }

        [Serializable]
        public class CHtmlTagItems : System.Collections.Generic.List<CHtmlTagItem>
        {

        }
    }
}
