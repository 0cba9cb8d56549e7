// Stands in for the host's import library MsmsImportExport, which ships with the host and no registry
// serves: only the members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace MsmsImportExport
{
    public interface IPepXmlQueryTitleReader
    {
        IEnumerable<string> PossibleTitles(XElement spectrumQuery);
    }

    public class SpectrumAttributePepXmlQueryTitleReader
    {
        public string SpectrumAttributeValue(XElement spectrumQuery)
        {
            return spectrumQuery.RequiredAttribute("spectrum");
        }
    }

    public static class XElementExtensions
    {
        public static double RequiredAttributeAsNumber(this XElement element, XName name)
        {
            return double.Parse(element.RequiredAttribute(name), CultureInfo.InvariantCulture);
        }

        internal static string RequiredAttribute(this XElement element, XName name)
        {
            return (string)element.Attribute(name)
                ?? throw new FormatException("Missing attribute " + name + " on " + element.Name.LocalName);
        }
    }

    public class MascotGenericFormatHeaderEntry
    {
        public int Charge { get; set; }
        public string RunName { get; set; }
        public int ScanNumber { get; set; }

        public string SequestConventionTitle =>
            string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{1}.{2}", RunName, ScanNumber, Charge);
    }

    public class PeaksPepXmlReader
    {
        private readonly IPepXmlQueryTitleReader titleReader;

        public PeaksPepXmlReader(IPepXmlQueryTitleReader titleReader)
        {
            this.titleReader = titleReader;
        }

        public IEnumerable<IDictionary<string, object>> Read(string fileName)
        {
            foreach (var query in XDocument.Load(fileName).Descendants().Where(e => e.Name.LocalName == "spectrum_query"))
            {
                var titles = titleReader.PossibleTitles(query).ToList();
                foreach (var hit in query.Descendants().Where(e => e.Name.LocalName == "search_hit"))
                {
                    var row = hit.Attributes().ToDictionary(a => a.Name.LocalName, a => (object)a.Value);
                    foreach (var score in hit.Elements().Where(e => e.Name.LocalName == "search_score"))
                    {
                        row[(string)score.Attribute("name")] = (string)score.Attribute("value");
                    }
                    row["Titles"] = titles;
                    yield return row;
                }
            }
        }
    }

    public class HitsImporter
    {
        private readonly PeaksPepXmlReader reader;

        public HitsImporter(PeaksPepXmlReader reader)
        {
            this.reader = reader;
        }

        public IEnumerable<IDictionary<string, object>> Import(IEnumerable<string> fileNames)
        {
            return fileNames.SelectMany(reader.Read).ToList();
        }
    }
}
