using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using TordeNia.Properties;
using Xunit;

namespace TordeNia.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// Members are passed with a four-space indent, which the expected code strings assume.
        /// </summary>
        private static string Class(string body)
        {
            return "class C\n{\n" + body + "}\n";
        }

        private static string[] Names(FunctionManager manager)
        {
            return manager.Functions.Select(f => f.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ScanSkipsGeneratedFilesInSubfoldersAndMarksEventHandlers()
        {
            // Designer files, AssemblyInfo.cs and Program.cs are skipped even when they sit in a
            // subfolder. Only Kept.cs yields functions.
            Helpers.NewRepository(
                "Form1.Designer.cs", Class("    private void InDesigner()\n    {\n    }\n"),
                "Properties/AssemblyInfo.cs", Class("    public void InAssemblyInfo()\n    {\n    }\n"),
                "sub/Program.cs", Class("    public void InProgram()\n    {\n    }\n"),
                "sub/Kept.cs", Class("    public void Go(int count)\n    {\n    }\n\n    private void btnGo_Click(object sender, EventArgs e)\n    {\n        Go(1);\n    }\n"));

            Function[] found = Helpers.Scan().Functions.OrderBy(f => f.Name).ToArray();

            // OrderBy compares by culture, which puts btnGo_Click before Go. An ordinal sort would
            // put "G" (71) ahead of "b" (98).
            Assert.Equal(new[] { "btnGo_Click", "Go" }, found.Select(f => f.Name));
            Assert.True(found[0].IsEventHandler);
            Assert.False(found[1].IsEventHandler);
        }

        [Fact]
        public void ScanKeepsSummaryLinesOnlyWithIncludeComments()
        {
            Helpers.NewRepository("A.cs", Class("    /// <summary>Adds.</summary>\n    public int Add(int a, int b)\n    {\n        return a + b;\n    }\n"));

            // By default the summary line is dropped, and Code starts at the signature with its
            // indent trimmed.
            Assert.StartsWith("public int Add(", Helpers.Scan().Functions.Single().Code);

            // The setting applies only to a new scan, so Scan runs again.
            Settings.Default.IncudeComments = true;
            // With comments, Code starts at the summary line, and the signature keeps its
            // four-space indent.
            Assert.StartsWith("/// <summary>Adds.</summary>\n    public int Add(", Helpers.Scan().Functions.Single().Code);
        }

        [Fact]
        public void ScanDropsDuplicatesAsTheFilterSays()
        {
            string run = "    public void Run()\n    {\n        Step();\n    }\n";
            // A.cs holds Run() and Run(int), and B.cs holds a copy of Run(). ByName keeps 1,
            // ByCode keeps 2 because the two Run() copies share code, and None keeps 3.
            Helpers.NewRepository(
                "A.cs", Class(run + "\n    public void Run(int times)\n    {\n        Step(times);\n    }\n"),
                "B.cs", Class(run));

            Settings.Default.FunctionFilterIndex = (int)FunctionFilterType.ByName;
            Assert.Equal(new[] { "Run" }, Names(Helpers.Scan()));

            Settings.Default.FunctionFilterIndex = (int)FunctionFilterType.ByCode;
            Assert.Equal(new[] { "Run", "Run" }, Names(Helpers.Scan()));

            Settings.Default.FunctionFilterIndex = (int)FunctionFilterType.None;
            Assert.Equal(new[] { "Run", "Run", "Run" }, Names(Helpers.Scan()));
        }

        [Fact]
        public void ScanOfAFolderGoneWhenTheScanStartsShowsTheErrorAndEndsWithNoFunctions()
        {
            // Mono sends every scan's end to the thread that made the first WinForms context: this
            // one, as the program's UI thread does, not the worker that shows the error.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            string repo = Helpers.NewRepository("A.cs", Class("    public void Go()\n    {\n    }\n"));
            FunctionManager manager = new FunctionManager();
            bool stopped = false;
            // The folder is removed once the scan has begun, so the worker meets a missing folder.
            manager.CachingStarted += (s, e) => Directory.Delete(repo, true);
            manager.CachingStopped += (s, e) => stopped = true;
            manager.CacheAll();

            Form error = null;
            // The error form is the only open form, so the first one found is it.
            Helpers.PumpUntil(() => (error = Application.OpenForms.Cast<Form>().FirstOrDefault()) != null);
            // Close must run on the thread that owns the form, which is the worker that showed it.
            error.Invoke(new MethodInvoker(error.Close));
            Helpers.PumpUntil(() => stopped);
            Assert.Empty(manager.Functions);
        }

        [Fact]
        public void SearchMatchesAnyPartOfTheNameExcludesEventsAndStopsAtTheMaximum()
        {
            Helpers.NewRepository("A.cs", Class(
                "    public void Redraw()\n    {\n    }\n\n" +
                "    private void btnDraw_Click(object sender, EventArgs e)\n    {\n    }\n\n" +
                "    internal void DrawAll()\n    {\n    }\n\n" +
                "    public void Clear()\n    {\n    }\n"));
            FunctionManager manager = Helpers.Scan();

            // The upper-case term still matches, and Redraw holds it mid-name, so case and
            // position do not matter.
            string all = manager.GetFunctionsFromSearchTerm("DRAW", false);
            Assert.Contains("Redraw()", all);
            Assert.Contains("btnDraw_Click(", all);
            Assert.Contains("DrawAll()", all);
            Assert.DoesNotContain("Clear", all);

            // With events excluded, only the handler drops out.
            Assert.DoesNotContain("btnDraw_Click", manager.GetFunctionsFromSearchTerm("draw", true));

            Settings.Default.MaxDisplayedResults = 2;
            // Three of the four functions match "draw", and "void " appears once per shown
            // function. A limit of 2 shows two.
            Assert.Equal(2, Regex.Matches(manager.GetFunctionsFromSearchTerm("draw", false), "void ").Count);
        }
    }
}
