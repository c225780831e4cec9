/*
 * Pins down OperationResult without any network. It covers the default status, what the
 * constructors fill, how SetOperation copies from another result, and how a result round-trips
 * through XmlSerializer.
 */
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using CommonLibrary;
using Xunit;

namespace CommonLibrary.Tests
{
    public class OperationResultTests
    {
        [Fact]
        public void ANewResultIsAFailure()
        {
            Assert.Equal(ResultStatus.Failure, new OperationResult().Status);
            Assert.Equal(ResultStatus.Failure, new OperationResult<int>().Status);
        }

        [Fact]
        public void TheReturnUrlConstructorSetsTheReturnUrlAndNoData()
        {
            // With three arguments, the third is taken as ReturnUrl, so AppendData stays null.
            var result = new OperationResult(ResultStatus.Success, "hi", "/r");

            Assert.Equal("/r", result.ReturnUrl);
            Assert.Equal("hi", result.Message);
            Assert.Null(result.AppendData);
        }

        [Fact]
        public void SetOperationCopiesTheDataOnlyWhenTheTypesMatch()
        {
            var source = new OperationResult<string>(ResultStatus.Exception, "copied", "data", "/back");
            var same = new OperationResult(ResultStatus.Success, "old", "/old");
            // Here status, message, ReturnUrl and the string data are all copied from the source.
            same.SetOperation(source);
            Assert.Equal(ResultStatus.Exception, same.Status);
            Assert.Equal("copied", same.Message);
            Assert.Equal("/back", same.ReturnUrl);
            Assert.Equal("data", same.AppendData);

            var other = new OperationResult<string>(ResultStatus.Success, "old", "own");
            // Copying from a result with object data into a string result still takes the status
            // and message, but AppendData keeps its own value "own".
            other.SetOperation(new OperationResult<object>(ResultStatus.Unknown, "copied", new object()));
            Assert.Equal(ResultStatus.Unknown, other.Status);
            Assert.Equal("copied", other.Message);
            Assert.Equal("own", other.AppendData);
        }

        [Fact]
        public void AResultTravelsAsXmlWithMessageAsAnAttribute()
        {
            var serializer = new XmlSerializer(typeof(OperationResult));
            var writer = new StringWriter();
            var result = new OperationResult();
            // SetSuccess sets Status to Success, its first argument as Message and its second as
            // AppendData.
            result.SetSuccess("done", "reply");
            serializer.Serialize(writer, result);

            // Message must be an attribute of the root element. Status and AppendData are only
            // checked after deserializing.
            Assert.Equal("done", (string)XElement.Parse(writer.ToString()).Attribute("Message"));
            var back = (OperationResult)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(ResultStatus.Success, back.Status);
            Assert.Equal("done", back.Message);
            Assert.Equal("reply", back.AppendData);
        }
    }
}
