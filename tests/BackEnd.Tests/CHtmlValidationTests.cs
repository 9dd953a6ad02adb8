/*
 * Tests the HTML validator in its two modes. Simple mode counts open and close tags by name.
 * Parser mode reports coded parse errors and, when asked, anchors that have no target. The tests
 * also cover empty input, null options, switching off structure checks, and the exact layout of
 * the error text. Validate builds the options from three flags, so each test names only the mode
 * and whether anchors are checked.
 */
using System;
using System.Linq;
using WebApplication.Base.BusinessObject;
using Xunit;

namespace BackEnd.Tests
{
    public class CHtmlValidationTests
    {
        static CHtmlValidationResult Validate(string html, bool simple, bool anchors = false)
        {
            return new CHtmlValidatorBase().Validate(new CHtmlValidationOptions { Content = html, UseSimpleRegex = simple, IsValidateAnchorLinks = anchors });
        }

        [Fact]
        public void SimpleModeReportsUnbalancedTagsButNotSelfClosed()
        {
            // Self-closing br and img are not counted. The p is opened once and never closed, so
            // exactly one error names it with its counts.
            var result = Validate("<div><p>Text<br/><img src=\"a.png\" /></div>", true);

            Assert.False(result.Success);
            var error = Assert.IsType<CHtmlValidationError>(Assert.Single(result.Errors));
            Assert.Equal("'p' tag has mismatch for open and close tags (OPEN: 1, CLOSE: 0)", error.ErrorMessage);
        }

        [Fact]
        public void SimpleModeCountsTagNamesWithoutCase()
        {
            // Tag names are compared without case, so <B> is balanced by </b>.
            Assert.True(Validate("<B>bold</b>", true).Success);
        }

        [Fact]
        public void EmptyContentAndNullOptionsAreValid()
        {
            Assert.True(Validate("", true).Success);
            // Null options give success with an empty error list rather than throwing.
            var result = new CHtmlValidatorBase().Validate(null);
            Assert.True(result.Success);
            Assert.Empty(result.Errors);
        }

        [Fact]
        public void ParserModeReportsParseErrorsAndAnchorsWithoutTarget()
        {
            // Errors come in document order: the stray </span>, then the external link with no
            // target attribute.
            var result = Validate("<div></span><a href=\"https://example.org\">here</a></div>", false, true);

            Assert.False(result.Success);
            Assert.Equal(new[] { "TagNotOpened", "AnchorAttributeTargetNotSpecified" },
                result.Errors.Cast<CHtmlValidationParseError>().Select(x => x.Code));
            // An opened <b> never closed gives TagNotClosed.
            Assert.Equal("TagNotClosed", Assert.IsType<CHtmlValidationParseError>(Assert.Single(Validate("<div>text</div><b>bold", false).Errors)).Code);
        }

        [Fact]
        public void ParserModeSkipsLocalTargetedAndEmptyAnchors()
        {
            // Anchors are skipped when the href is local ("#top"), when a target is set, or when
            // the anchor has no text.
            var result = Validate("<a href=\"#top\">top</a><a href=\"x.html\" target=\"_blank\">x</a><a href=\"y.html\"></a>", false, true);

            Assert.True(result.Success);
        }

        [Fact]
        public void NoStructureValidationReportsNothing()
        {
            // With structure validation off, even broken markup reports no errors.
            var options = new CHtmlValidationOptions { Content = "<div></span><p>", IsValidateStructure = false };

            Assert.True(new CHtmlValidatorBase().Validate(options).Success);
        }

        [Fact]
        public void ErrorStringHasCountLineDelimiterAndErrorTexts()
        {
            var result = new CHtmlValidationResult();
            result.Errors.Add(new CHtmlValidationError("first"));
            result.Errors.Add(new CHtmlValidationParseError { Code = "TagNotOpened", Line = 2, LinePosition = 3, Reason = "Start tag <span> was not found", SourceText = "</span>" });
            string nl = Environment.NewLine;

            string parseText = nl + "Error Code: TagNotOpened" + nl + "Line: 2" + nl + "Line Position: 3" + nl + "Reason: Start tag <span> was not found" + nl + "Source Line: '</span>'" + nl + nl;
            // With the header flag, a count line comes first, and each error is preceded by the
            // delimiter. A plain error adds one newline; a parse error prints a block that starts
            // with a newline and ends with two.
            Assert.Equal("2 error(s) found in HTML content." + nl + "--first" + nl + "--" + parseText, result.ToErrorString("--", true));
            // By default there is no header and no delimiter.
            Assert.Equal("first" + nl + parseText, result.ToErrorString());
        }

        [Fact]
        public void ErrorStringRules()
        {
            // An empty result gives "" even when a header is requested.
            Assert.Equal("", new CHtmlValidationResult().ToErrorString("--", true));
            // An unset code is shown as NA.
            Assert.Contains("Error Code: NA", new CHtmlValidationParseError().ToErrorString());
        }
    }
}
