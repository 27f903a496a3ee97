// Stand-in for AutoCAD: the part of its EditorInput API that the plug-in uses. The command line is
// the console: messages go to standard output, and a selection is one line of entity numbers read
// from standard input.
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        private readonly Database database;

        internal Editor(Database database)
        {
            this.database = database;
        }

        public void WriteMessage(string message, params object[] parameter)
        {
            Console.Write(message, parameter);
        }

        /// <summary>
        /// Hides a modal dialog so that the user can reach the drawing; disposing the result shows
        /// it again.
        /// </summary>
        public EditorUserInteraction StartUserInteraction(Control modalForm)
        {
            return new EditorUserInteraction(modalForm);
        }

        /// <summary>
        /// Keeps the picked entities whose type is in the filter's DXF-code-0 list; an empty line or
        /// the end of input cancels. A modal dialog that is shown keeps the user from the drawing,
        /// so the prompt then fails without reading.
        /// </summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            if (Application.OpenForms.Cast<Form>().Any(f => f.Modal && f.Visible))
                return new PromptSelectionResult(PromptStatus.Error, new SelectionSet(new ObjectIdCollection()));
            Console.Write(options.MessageForAdding);
            string[] types = filter.Values.Where(v => v.TypeCode == 0).SelectMany(v => ((string)v.Value).Split(',')).ToArray();
            var ids = new ObjectIdCollection();
            foreach (string word in (Console.ReadLine() ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int number;
                if (int.TryParse(word, out number) && number >= 1 && number <= database.Entities.Count
                    && types.Contains(database.Entities[number - 1].DxfName))
                    ids.Add(new ObjectId(database.Entities[number - 1]));
            }
            return new PromptSelectionResult(ids.Count > 0 ? PromptStatus.OK : PromptStatus.Cancel, new SelectionSet(ids));
        }
    }

    public class EditorUserInteraction : IDisposable
    {
        private readonly Control modalForm;

        internal EditorUserInteraction(Control modalForm)
        {
            this.modalForm = modalForm;
            modalForm.Visible = false;
            // The prompt blocks on standard input, so the window is taken off the screen first.
            Application.DoEvents();
        }

        public void Dispose()
        {
            modalForm.Visible = true;
        }
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
    }

    public class SelectionFilter
    {
        internal readonly TypedValue[] Values;

        public SelectionFilter(TypedValue[] value)
        {
            Values = value;
        }
    }

    public enum PromptStatus
    {
        Error,
        Cancel,
        OK,
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class SelectionSet
    {
        private readonly ObjectIdCollection ids;

        internal SelectionSet(ObjectIdCollection ids)
        {
            this.ids = ids;
        }

        public ObjectId[] GetObjectIds()
        {
            return ids.Cast<ObjectId>().ToArray();
        }
    }
}
