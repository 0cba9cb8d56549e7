/*
 * Loads each export of one contract name from the plug-in's assembly, prints its Title, runs it
 * and prints every row, treating a null result as a cancelled import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using ZentaRa;

// Does the host's part: finds the plug-in's imports through MEF, runs each and prints its rows.
public static class Program
{
    public static void Main()
    {
        var container = new CompositionContainer(new AssemblyCatalog(typeof(NorlaniaPeaksMsmsImportOnlyControl).Assembly));
        foreach (var import in container.GetExports<Func<IEnumerable<IDictionary<string, object>>>, IDictionary<string, object>>(
            "Nonlinear.Rothbury.Lcms.ProteinIdImportMethod2"))
        {
            Console.WriteLine(import.Metadata["Title"]);
            var rows = import.Value();
            if (rows == null)
            {
                Console.WriteLine("Import cancelled.");
                continue;
            }
            foreach (var row in rows)
            {
                // Title lists print joined by |, for example runA.7.7.2; a string value is not
                // IEnumerable<string>, so it prints as is.
                Console.WriteLine(string.Join(", ", row.Select(pair => pair.Key + "=" + (pair.Value is IEnumerable<string> titles ? string.Join("|", titles) : pair.Value))));
            }
        }
    }
}
