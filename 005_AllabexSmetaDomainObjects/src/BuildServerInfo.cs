/*
 * Serializable data classes that carry the options of one build-server run. They hold switches for
 * each step, revision ranges for SVN and CVS, object-code strings and target paths. Files holds
 * the chosen files, and each file holds its own list of SubFilesInfo entries. Each entry gives a
 * script type, two texts and a connection string. The classes only hold values, and the code that
 * reads them decides what each flag means.
 */
using System.Collections.Generic;

namespace Allabex.Smeta.DomainObjects
{
    [System.SerializableAttribute()]
    public class BuildServerInfo {
        public string Ticket {get;set;}
        public string Path { get; set; }
        public string SourcePath { get; set; }
        public bool DoDistributive { get; set; }
        public bool DoSetup {get; set;}
        public string PathDistributive {get; set;}
        public bool SkipObjectEditor {get; set;}
        public string ObjectEditorFrom {get; set;}
        public string ObjectEditorTo {get; set;}
        public string ObjectEditorHost {get; set;}
        public string ObjectEditorMask {get; set;}
        public bool SkipSVN { get; set; }
        public bool SkipCVS { get; set; }
        public bool LoginToCVS { get; set; }
        public string FromRevision {get; set;}
        public string ToRevision {get; set;}
        public string FromCVSRevision {get; set;}
        public string ToCVSRevision {get; set;}
        public bool DoScriptAccess {get; set;}
        public string ObjectCodesScriptAccess {get; set;}
        public bool DoUpdateOptions {get; set;}
        public string ObjectCodesUpdateOptions {get; set;}
        public bool SkipFiles {get; set;}
        public List<BuildServerFileInfo> Files {get; set;} 
        
    }
	
    
    [System.SerializableAttribute()]
    public class BuildServerFileInfo {
        public bool Checked {get; set;}
        public string FileName { get; set; }
        /// <summary>
        /// A nested list, so one file entry can hold several scripts, each with its own connection
        /// string.
        /// </summary>
        public List<SubFilesInfo> Files {get;set;}
    }
    
    [System.SerializableAttribute()]
    public class SubFilesInfo
    {
        public ScriptType Type { get; set; }

        public string Text { get; set; }

        public string ScriptText { get; set; }

        public string ConnectionString { get; set; }
    }

}
