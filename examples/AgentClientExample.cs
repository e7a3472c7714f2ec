/*
 * Checks XmlSerializer round trips: a paged user list and an IssueDateType are written to XML,
 * printed, read back, and their fields printed for comparison.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using prjgartevia.AgentClient;

namespace Examples
{
    /// <summary>
    /// Round trips of a PagedResponseOfSystemUser and of a date type through XmlSerializer.
    /// </summary>
    static class AgentClientExample
    {
        static T RoundTrip<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            var writer = new StringWriter();
            serializer.Serialize(writer, value);
            Console.WriteLine(writer);
            // Deserializes from the printed text with the same serializer, so the values printed
            // afterwards come from the XML rather than from the object passed in.
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        public static void Run()
        {
            var page = RoundTrip(new PagedResponseOfSystemUser { Items = new[] { new SystemUser(), new SystemUser() }, PageIndex = 1, PageSize = 2, TotalCount = 45, TotalPages = 23 });
            Console.WriteLine("read back: PageIndex {0}, PageSize {1}, TotalCount {2}, TotalPages {3}, {4} items", page.PageIndex, page.PageSize, page.TotalCount, page.TotalPages, page.Items.Length);
            var date = RoundTrip(new IssueDateType { Value = new DateTime(2026, 12, 14) });
            Console.WriteLine("read back: {0:yyyy-MM-dd}", date.Value);
        }
    }
}
