/*
 * Checks the ZentaRa title reader: a title is the run name, the scan twice and the charge, and a
 * query whose start and end scans differ raises an error quoting its attributes but not its hits.
 */
using System;
using System.Xml.Linq;
using Xunit;
using ZentaRa;

public class TitleTests
{
    [Fact]
    public void TitleIsRunScanScanCharge()
    {
        var query = XElement.Parse("<spectrum_query spectrum='/data/runA.mgf' start_scan='42' end_scan='42' assumed_charge='3'/>");
        Assert.Equal(new[] { "runA.42.42.3" }, new PepXmlQueryTitleReader().PossibleTitles(query));
    }

    [Fact]
    public void ScanRangeStopsTheImport()
    {
        var query = XElement.Parse("<spectrum_query spectrum='runA.mgf' start_scan='5' end_scan='6' assumed_charge='2'>"
            + "<search_result><search_hit peptide='PEPTIDE'/></search_result></spectrum_query>");
        // MoveNext forces the first title, so the error appears even if the titles are built
        // lazily.
        var error = Assert.Throws<InvalidOperationException>(() => new PepXmlQueryTitleReader().PossibleTitles(query).GetEnumerator().MoveNext());
        Assert.StartsWith("Start scan (5) different to end scan (6).", error.Message);
        Assert.Contains("start_scan=\"5\"", error.Message);
        Assert.DoesNotContain("search_hit", error.Message);
    }
}
