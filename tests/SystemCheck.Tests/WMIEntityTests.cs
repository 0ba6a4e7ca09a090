/*
 * Pins down WMIEntity's typed getters: a stored value converts to the requested type, while
 * missing, null, read-error or unconvertible attributes give null instead of throwing.
 */
using NUnit.Framework;

using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Tests
{
    [TestFixture]
    public class WMIEntityTests
    {
        [Test]
        public void ValuesAreConvertedToTheTypeAskedFor()
        {
            var entity = new WMIEntity();
            entity.SetAttribute("Count", (ushort)42);

            Assert.AreEqual(42UL, entity.GetAttributeAsUInt64("Count"));
            Assert.AreEqual("42", entity.GetAttributeAsString("Count"));
        }

        [Test]
        public void MissingNullAndUnreadAttributesGiveNull()
        {
            var entity = new WMIEntity();
            entity.SetAttribute("Empty", null);
            entity.SetErronousAttribute("Unread", TWMIAttributeState.ReadError, "Not found");

            Assert.IsNull(entity.GetAttributeAsString("Missing"));
            Assert.IsNull(entity.GetAttributeAsUInt32("Empty"));
            // An attribute stored with a read-error state gives null even for a string read.
            Assert.IsNull(entity.GetAttributeAsString("Unread"));
        }

        [Test]
        public void AValueThatCantBeConvertedGivesNullAndMarksTheAttribute()
        {
            var entity = new WMIEntity();
            entity.SetAttribute("Text", "abc");
            entity.SetAttribute("Large", 70000u);

            Assert.IsNull(entity.GetAttributeAsUInt32("Text"));
            // The failed conversion above marks the attribute, so even a string read of "abc"
            // gives null afterwards. These two asserts must stay in this order.
            Assert.IsNull(entity.GetAttributeAsString("Text"), "marked CastError");
            // 70000 is above the ushort maximum of 65535, so the narrowing read gives null rather
            // than a wrapped value.
            Assert.IsNull(entity.GetAttributeAsUInt16("Large"));
        }
    }
}
