// Part of the AutoCAD stand-in: the application, its documents and their dialogs.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        private static readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            ["LUPREC"] = (short)4,
        };

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        /// <summary>
        /// AutoCAD shows this message in an alert box; this stub only writes it to the console.
        /// </summary>
        public static void ShowAlertDialog(string message) => Console.WriteLine(message);
        public static System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.Form formToShow) => formToShow.ShowDialog();
        public static bool? ShowModalWindow(System.Windows.Window formToShow) => formToShow.ShowDialog();
        /// <summary>
        /// Only LUPREC is defined here, fixed at 4, and any other name throws ArgumentException,
        /// while AutoCAD knows many system variables.
        /// </summary>
        public static object GetSystemVariable(string name) => variables.TryGetValue(name, out object v) ? v : throw new ArgumentException("Unknown system variable " + name);
    }

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public sealed class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    /// <summary>Open drawings; a new one is opened when there is none.</summary>
    public sealed class DocumentCollection : IEnumerable
    {
        private readonly List<Document> documents = new List<Document>();
        private Document active;
        internal DocumentCollection() { }
        public Document MdiActiveDocument => active ?? Add(null);
        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentActivated;

        /// <summary>Opens a new, empty drawing and makes it the active one.</summary>
        public Document Add(string templateFileName)
        {
            var document = new Document();
            documents.Add(document);
            active = document;
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(document));
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(document));
            return document;
        }

        public IEnumerator GetEnumerator() => documents.GetEnumerator();
    }

    public delegate void DocumentBeginCloseEventHandler(object sender, DocumentBeginCloseEventArgs e);

    public sealed class DocumentBeginCloseEventArgs : EventArgs
    {
        internal DocumentBeginCloseEventArgs() { }
    }

    public sealed class Document
    {
        internal Document()
        {
            Database = new Database();
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public Editor Editor { get; }
        // Drawings stay open until the process ends.
        public event DocumentBeginCloseEventHandler BeginDocumentClose { add { } remove { } }
        public event EventHandler ImpliedSelectionChanged;
        internal void OnImpliedSelectionChanged() => ImpliedSelectionChanged?.Invoke(this, EventArgs.Empty);
        /// <summary>
        /// The returned lock locks nothing, unlike AutoCAD, where the document stays locked until
        /// the lock is disposed.
        /// </summary>
        public DocumentLock LockDocument() => new DocumentLock();

        /// <summary>Echoes the command text on the command line (cancel characters dropped); it is not run.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            if (echoCommand) Console.Write(command.Trim('\x03'));
        }
    }

    public sealed class DocumentLock : IDisposable
    {
        internal DocumentLock() { }
        public void Dispose() { }
    }
}
