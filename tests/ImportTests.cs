/*
 * Drives the plug-in's single import export end to end. After the export's metadata is checked, a
 * WinForms timer answers the dialog that the import opens, either entering two generated pepXML
 * files and accepting or cancelling. The tests then check the rows or the null that is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZentaRa;

public class ImportTests
{
    private static IEnumerable<IDictionary<string, object>> Import(Action<Form> answer)
    {
        var export = new CompositionContainer(new AssemblyCatalog(typeof(NorlaniaPeaksMsmsImportOnlyControl).Assembly))
            .GetExports<Func<IEnumerable<IDictionary<string, object>>>, IDictionary<string, object>>(
                "Nonlinear.Rothbury.Lcms.ProteinIdImportMethod2").Single();
        Assert.Equal("Peaks (.pepXml import only)", export.Metadata["Title"]);
        Assert.Equal("NorlaniaPeaksStudioPepXmlImportOnly", export.Metadata["Identifier"]);
        // A Forms timer ticks only while a message loop runs, so the answer arrives once the
        // blocking Value call pumps messages, as a modal dialog does; the tick acts on the first
        // open form.
        var timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) => { timer.Stop(); answer(Application.OpenForms[0]); };
        timer.Start();
        return export.Value();
    }

    /// <summary>
    /// Searches direct children first, then each child's subtree, for the editable combo box, and
    /// gives null when there is none.
    /// </summary>
    private static ComboBox FileNameBox(Control control) =>
        control.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown)
        ?? control.Controls.Cast<Control>().Select(FileNameBox).FirstOrDefault(c => c != null);

    private static string Write(string run, int scan)
    {
        var path = Path.Combine(Path.GetTempPath(), run + ".pep.xml");
        // Writes one query with two hits: the first has a peptide and a score, the second only a
        // rank.
        File.WriteAllText(path, "<msms_pipeline_analysis xmlns='http://regis-web.systemsbiology.net/pepXML'><spectrum_query spectrum='C:\\data\\"
            + run + ".mgf' start_scan='" + scan + "' end_scan='" + scan + "' assumed_charge='2'><search_result><search_hit hit_rank='1' peptide='PEPTIDE'>"
            + "<search_score name='-10lgP' value='45.2'/></search_hit><search_hit hit_rank='2'/></search_result></spectrum_query></msms_pipeline_analysis>");
        return path;
    }

    [Fact]
    public void ImportReturnsOneRowPerHitOfEveryChosenFile()
    {
        var rows = Import(dialog =>
        {
            FileNameBox(dialog).Text = "\"" + Write("runA", 7) + "\" \"" + Write("runB", 9) + "\"";
            ((Button)dialog.AcceptButton).PerformClick();
        }).ToList();

        // Two files with two hits each give four rows, in file order.
        Assert.Equal(4, rows.Count);
        Assert.Equal(new[] { "runA.7.7.2" }, rows[0]["Titles"]);
        Assert.Equal("PEPTIDE", rows[0]["peptide"]);
        Assert.Equal("45.2", rows[0]["-10lgP"]);
        Assert.Equal("2", rows[1]["hit_rank"]);
        Assert.Equal(new[] { "runB.9.9.2" }, rows[3]["Titles"]);
    }

    [Fact]
    public void CancelReturnsNull()
    {
        Assert.Null(Import(dialog => ((Button)dialog.CancelButton).PerformClick()));
    }
}
