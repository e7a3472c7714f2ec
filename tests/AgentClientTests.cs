/*
 * Checks that the client's XML entity classes survive an XmlSerializer round trip. A paged list of
 * users keeps its four paging numbers and its items. A date subtype written through its base type
 * comes back as that subtype with the same day.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using prjgartevia.AgentClient;
using Xunit;

namespace Tests
{
    public class AgentClientTests
    {
        private static string Serialize<T>(T value)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        private static T Deserialize<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void PagedResponseRoundTripKeepsPagingAttributesAndItems()
        {
            // The four paging values all differ, so any field read back into the wrong property
            // fails the next equality check. The Contains check requires PageIndex to be written
            // as an XML attribute, not as a child element.
            var xml = Serialize(new PagedResponseOfSystemUser { Items = new[] { new SystemUser(), new SystemUser() }, PageIndex = 2, PageSize = 20, TotalCount = 45, TotalPages = 3 });
            Assert.Contains("PageIndex=\"2\"", xml);
            var page = Deserialize<PagedResponseOfSystemUser>(xml);
            Assert.Equal(new[] { 2, 20, 45, 3 }, new[] { page.PageIndex, page.PageSize, page.TotalCount, page.TotalPages });
            Assert.Equal(2, page.Items.Length);
        }

        [Fact]
        public void DateTravelsAsXsDate()
        {
            // The value is serialized with DateType as the declared type, so reading it back as
            // IssueDateType shows the serializer kept the subtype. The text >2026-03-09< shows the
            // value is written as element content in date-only form, with no time part.
            var xml = Serialize<DateType>(new IssueDateType { Value = new DateTime(2026, 3, 9) });
            Assert.Contains(">2026-03-09<", xml);
            var date = Deserialize<DateType>(xml);
            Assert.IsType<IssueDateType>(date);
            Assert.Equal(new DateTime(2026, 3, 9), date.Value);
        }
    }
}
