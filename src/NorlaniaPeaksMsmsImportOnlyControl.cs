/*
 * Lets the user choose one or more Peaks pepXML result files and imports the hits from all of them
 * in a single call. It is published as a MEF export with a title and an identifier as metadata.
 * The importer it builds reads each file with a PeaksPepXmlReader, which uses
 * PepXmlQueryTitleReader to form spectrum titles.
 */
using MsmsImportExport;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;

namespace ZentaRa
{
    public static class NorlaniaPeaksMsmsImportOnlyControl
    {
        [Export("Nonlinear.Rothbury.Lcms.ProteinIdImportMethod2")]
        [ExportMetadata("Title", "Peaks (.pepXml import only)")]
        [ExportMetadata("Identifier", "NorlaniaPeaksStudioPepXmlImportOnly")]
        public static IEnumerable<IDictionary<string, object>> ImportPepXml()
        {
            using (var openFileDialog = new OpenFileDialog
            {
                Filter = "Peaks PepXml (*.xml) | *.xml|All files (*.*)|*.*",
                Title = "Import search results",
                Multiselect = true,
                SupportMultiDottedExtensions = true,
            })
            {
                // Cancelling or closing the dialog returns null rather than an empty sequence, so
                // callers must handle null.
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                var hitsImporter = new HitsImporter(new PeaksPepXmlReader(new PepXmlQueryTitleReader()));
                // FileNames holds every selected file, so a multi-file selection goes into one
                // import.
                return hitsImporter.Import(openFileDialog.FileNames);
            }
        }
    }
}
