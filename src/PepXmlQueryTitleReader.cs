/*
 * Turns a pepXML spectrum_query element into a spectrum title in the Sequest convention of
 * MascotGenericFormatHeaderEntry. The title is built from the run name, the scan and the assumed
 * charge. The run name comes from the spectrum attribute, which
 * SpectrumAttributePepXmlQueryTitleReader reads. PossibleTitles is an iterator, so its reads and
 * checks run only when the result is enumerated.
 */
using MsmsImportExport;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace ZentaRa
{
    public class PepXmlQueryTitleReader : IPepXmlQueryTitleReader
    {
        private static readonly XName startScanAttribute = "start_scan";
        private static readonly XName endScanAttribute = "end_scan";
        private static readonly XName assumedChargeAttribute = "assumed_charge";

        private readonly SpectrumAttributePepXmlQueryTitleReader spectrumAttributeReader = new SpectrumAttributePepXmlQueryTitleReader();

        public IEnumerable<string> PossibleTitles(XElement spectrumQuery)
        {
            // GetFileNameWithoutExtension drops the directory and the last extension, so
            // "C:\data\run1.mzML" becomes "run1".
            var runName = Path.GetFileNameWithoutExtension(spectrumAttributeReader.SpectrumAttributeValue(spectrumQuery));
            // Each cast to int truncates any fractional part of the attribute value.
            int startScan = (int)spectrumQuery.RequiredAttributeAsNumber(startScanAttribute);
            int endScan = (int)spectrumQuery.RequiredAttributeAsNumber(endScanAttribute);
            int charge = (int)spectrumQuery.RequiredAttributeAsNumber(assumedChargeAttribute);

            // A title names one scan, so a query that spans a scan range cannot be mapped and is
            // rejected.
            if (startScan != endScan)
            {
                // This copy keeps only the query's attributes, so the message leaves out its
                // nested search results.
                XElement elementCopy = new XElement(spectrumQuery.Name, spectrumQuery.Attributes());
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Start scan ({0}) different to end scan ({1}). Spectrum query was: {2}",
                    startScan,
                    endScan,
                    elementCopy));
            }

            var mgfHeaderEntry = new MascotGenericFormatHeaderEntry
            {
                Charge = charge,
                RunName = runName,
                ScanNumber = startScan,
            };
            // Exactly one title is yielded for each query.
            yield return mgfHeaderEntry.SequestConventionTitle;
        }
    }
}
