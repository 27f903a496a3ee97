// Stand-in for AutoCAD: the part of its EditorInput API that the plug-in uses. The command line is
// the console: messages go to standard output, and a selection is one line of entity numbers read
// from standard input.
using System;
using System.Linq;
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
        /// Keeps the picked entities whose type is in the filter's DXF-code-0 list; an empty line or
        /// the end of input cancels.
        /// </summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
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
