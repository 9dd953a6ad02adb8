/*
 * Tests that a validation result collects messages from strings, exceptions, other results and
 * error objects in the order added, and joins them with "\n" for its text and for the text of the
 * exception it is wrapped in. A result with no messages is valid and gives "".
 */
using System;
using Xunit;

namespace BackEnd.Tests
{
    public class CValidationResultTests
    {
        [Fact]
        public void MessagesAreCollectedAndJoined()
        {
            var inner = new CValidationResult();
            inner.AddMessage("third");
            inner.AddMessage("fourth");
            var exception = new InvalidOperationException("second");

            var result = new CValidationResult();
            result.AddMessage("first");
            // The exception becomes the second error, keeping its message and holding the
            // exception as InnerException.
            result.AddMessage(exception);
            // Adding another result appends each of its messages in their own order.
            result.AddMessage(inner);
            result.AddMessage(new CError("fifth"));

            Assert.False(result.IsValid);
            Assert.Same(exception, result.Errors[1].InnerException);
            // The separator is "\n", not Environment.NewLine.
            Assert.Equal("first\nsecond\nthird\nfourth\nfifth", result.ToString());
            Assert.Equal(result.ToString(), new CValidatonException(result).Message);
        }

        [Fact]
        public void EmptyResultIsValid()
        {
            var result = new CValidationResult();

            Assert.True(result.IsValid);
            Assert.Equal("", result.ToString());
        }
    }
}
