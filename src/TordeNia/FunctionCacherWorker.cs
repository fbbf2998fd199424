using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using System.IO;

namespace TordeNia
{
    /// <summary>
    /// Scans the repository's .cs files and returns the found methods as Function[] through
    /// RunWorkerCompleted's Result.
    /// </summary>
    internal class FunctionCacherWorker : BackgroundWorker
    {
        #region Variable Declaration
    
        private RegexOptions _options = 
            RegexOptions.IgnoreCase | 
            RegexOptions.Multiline |
            RegexOptions.ExplicitCapture | 
            RegexOptions.Compiled |
            RegexOptions.IgnorePatternWhitespace;

        private Regex _regex;    
        private const string _FUNC_SUMMARY_PATTERN = @"(^\s*///.+?$\n)*?";
        private const string _EXCLUDE_FILE_PATTERN = @"((designer|assemblyinfo|program)\.cs$)|(temporarygeneratedfile)";
        /// <summary>
        /// Needs an access modifier, a name, a parenthesised parameter list, and an opening brace
        /// after one extra character, so calls ending in ';' and expressions ending in '}' are
        /// skipped.
        /// </summary>
        private const string _FUNCTION_PATTERN = @"\s*?(private|protected|public|internal) (?# Required modifiers)
[^\;(\n]+\s(?<Name>[^\(\n]+?)         (?# Function Name)
\((?<Params>[^\)]*)\)                 (?# Parameters and containg braces)
[^};""]\s*\{                          (?# Cetain chars cannot trail params, and must be followed by a open brace)";


        private string[] _content;
        private ManualResetEvent[] _resetEvents = new ManualResetEvent[2];        
        private List<Function> _functions = new List<Function>();

        #endregion Variable Declaration

        #region Worker Methods

        /// <summary>
        /// Runs on the worker thread; SetupRegex must come first because both scanning threads
        /// share _regex.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            base.OnDoWork(e);
            
            SetupRegex();
            StartWorking();            
        }

        /// <summary>
        /// Splits the work across two pool threads, one per half of _content, and blocks until both
        /// halves signal.
        /// </summary>
        private void StartWorking()
        {
            SetFilesContent();

            _resetEvents[0] = new ManualResetEvent(false);
            // The state object is the index into both _content and _resetEvents, so it must stay 0
            // or 1.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessContent), 0);

            _resetEvents[1] = new ManualResetEvent(false);
            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessContent), 1);

            WaitHandle.WaitAll(_resetEvents);
            _resetEvents[0].Close();
            _resetEvents[1].Close();
        }      

        /// <summary>
        /// Walks from each match forward counting braces; the body ends where the count first
        /// returns to zero after the first '{'.
        /// </summary>
        private void ProcessContent(object obj)
        {
            int index = (int)obj;

            MatchCollection matches = _regex.Matches(_content[index]);

            // Loop through all matches.
            for (int i = 0; i < matches.Count; i++)
            {
                bool foundOpeningBrace = false;
                int brace = 0;
                int start = matches[i].Index;

                // Parse down the line until we reach closing tag.
                while (start < _content[index].Length)
                {
                    // Any analysis of the current file must start with opening tag.                                                                                
                    if (_content[index][start] == '{')
                    {
                        // foundOpeningBrace stays false until the first '{', so a leading '}' can
                        // drive the count negative and the body is never cut.
                        foundOpeningBrace = true;
                        brace++;
                    }
                    // As we progress, increase/decrease brace to track opening/closing.                   
                    else if (_content[index][start] == '}')
                    {
                        brace--;
                    }

                    // If we've found a 0 count after we've found the first opening tag, return.
                    if (brace == 0 && foundOpeningBrace)
                    {
                        // Includes the signature and any summary lines, from the match start
                        // through the closing brace; trimmed here, so the stored code and the
                        // ByCode duplicate test see the same text.
                        string code = _content[index].Substring(matches[i].Index, start - matches[i].Index + 1).TrimStart();
                        string name = matches[i].Groups["Name"].Value;

                        // Both threads share the list, so check and store under a lock.
                        lock (_functions)
                        {
                            // With neither filter setting selected, every match is stored,
                            // duplicates included.
                            bool duplicateExists = false;

                            // Prevent duplicates from being saved...
                            if (Properties.Settings.Default.FunctionFilterIndex.Equals((int)FunctionFilterType.ByName))                        
                            {
                                duplicateExists = FunctionNameExists(name);     
                            }
                            else if (Properties.Settings.Default.FunctionFilterIndex.Equals((int)FunctionFilterType.ByCode))
                            {
                                duplicateExists = FunctionCodeExists(code);     
                            }

                            if (!duplicateExists)
                            {
                                // Come this far, we need to store the function.
                                string paraList = matches[i].Groups["Params"].Value;
                                Function func = new Function(code, name, paraList);
                                _functions.Add(func);
                            }
                        }

                        break;
                    }
                    start++;
                }
            }
            // Must be reached on every path or WaitAll in StartWorking never returns.
            _resetEvents[index].Set();
        }

        private void SetFilesContent()
        {
            string[] fullNames = null;
            try
            {
                // Recurses into all subfolders, so large trees make every scan slower.
                fullNames = Directory.GetFiles(Properties.Settings.Default.Repository,"*.cs",SearchOption.AllDirectories);                
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returns with no content, so the scan that follows finds nothing.
                _content = new string[] { string.Empty, string.Empty };
                return;
            }
            
            StringBuilder sb = new StringBuilder();
            List<int> fileStarts = new List<int>();

            // Retrieve all content from .CS files in the specified repo.
            for (int i = 0; i < fullNames.Length; i++)
            {
                fileStarts.Add(sb.Length);
                // Skips generated and boilerplate files (designer, AssemblyInfo, Program) by full
                // path, ignoring case.
                if (
                !Regex.IsMatch(fullNames[i],_EXCLUDE_FILE_PATTERN,_options)
                )
                sb.Append(File.ReadAllText(fullNames[i]));                
            }

            // We want to open 2 threads to increase the speed, split the content by half and search;
            // the split falls at the start of a file, so no method is cut in two.
            int half = fileStarts.FindLast(fileStart => fileStart <= sb.Length / 2);
            _content = new string[]{
                sb.ToString(0,half),
                sb.ToString(half,sb.Length - half)
            };
        }

        private void SetupRegex()
        {
            string pattern = string.Empty;
                        
            // Incude/Exclude function summaries.
            if (Properties.Settings.Default.IncudeComments)
            {
                // The lazy summary group pulls any "///" lines just above a method into its match
                // and thus its code.
                pattern = _FUNC_SUMMARY_PATTERN + _FUNCTION_PATTERN;
            }
            else
            {
                pattern = _FUNCTION_PATTERN;
            }

            _regex = new Regex(pattern,_options);
        }

        /// <summary>
        /// Duplicate test ignores case; callers must hold the _functions lock.
        /// </summary>
        private bool FunctionCodeExists(string code)
        {            
            for (int i = 0; i < _functions.Count; i++)
            {                
                if (_functions[i].Code.Equals(code, StringComparison.OrdinalIgnoreCase))                
                    return true;  
            }
            return false;
        }

        private bool FunctionNameExists(string name)
        {
            for (int i = 0; i < _functions.Count; i++)
            {
                if (_functions[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return true;               
            }
            return false;
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Actual result is the .Net type, return Function[].
            e = new RunWorkerCompletedEventArgs(_functions.ToArray(), e.Error, e.Cancelled);
  
            // Reuse List<> object for future work.
            _functions.Clear();

            base.OnRunWorkerCompleted(e);
        }

        #endregion Worker Methods
    }
}
